/*
 * Wraps Megacool recording and sharing behind a ready flag that Setup sets. StartRecording,
 * StopRecording and Share do nothing until Setup has succeeded, and a failed Megacool start clears
 * the flag again.
 */
using System;
using UnityEngine;

public class MegacoolHighscore : MonoBehaviourSingleton<MegacoolHighscore>
{
    private bool ready;
    private bool startRecording;

    public void Setup()
    {
        // Reads the three characters right after the first hyphen of the OS description as an
        // integer, and turns Megacool on only when that number is at least 20; characters that are
        // no number (no hyphen, as on iOS) leave it off.
        int apiLevel;
        if (Int32.TryParse(SystemInfo.operatingSystem.Substring(SystemInfo.operatingSystem.IndexOf("-") + 1, 3), out apiLevel) && apiLevel >= 20)
        {
            ready = true;
        }
        // Setup event listeners only if we want to.
        if (ready)
        {
            Megacool.OnReceivedShareOpened += megacoolEvent =>
            {
                if (megacoolEvent.FirstSession)
                {
                    Debug.Log("This device installed the app.");
                }
            };

            Megacool.OnSentShareOpened += megacoolEvent =>
            {
                if (megacoolEvent.FirstSession)
                {
                    Debug.Log("Your friend installed the app. Here's your reward!");
                }
            };

            // start megacool
            try
            {
                Megacool.Instance.Start();
            }
            catch (Exception)
            {
                // Clearing ready turns later recording and share calls into no-ops, though the
                // share-opened listeners stay attached.
                ready = false;
            }
        }
        
    }

    public bool IsReady()
    {
        return ready;
    }

    public void StartRecording()
    {
        if (ready)
        {
            startRecording = true;
            Megacool.Instance.StartRecording();
        }
    }

    public void StopRecording()
    {
        // The startRecording flag lets StopRecording reach Megacool only after a StartRecording,
        // and only once per start.
        if (ready && startRecording)
        {
            Megacool.Instance.StopRecording();
            startRecording = false; 
        }
    }

    public void Share()
    {
        if (ready)
        {
            // Falls back to an empty message when the language table has no entry for the current
            // language.
            string stringMessage = "";
            LanguageInfo shareText = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(LanguageTableDefine.eTable.eLT_MEGACOOL_SHARE_MESSAGE, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
            if (shareText != null)
            {
                stringMessage = shareText.Text;
            }

            Megacool.Instance.Share(new MegacoolShareConfig
            {
                Message = stringMessage,
            });
        }
    }
}
