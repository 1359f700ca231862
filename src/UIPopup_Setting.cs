/*
 * Settings popup. Open fills each label from the language table and adds ON or OFF for sound,
 * notifications and Play Games login. The label text before the suffix is kept in the string
 * fields, so toggles can rebuild a label without another lookup. Toggles flip the state stored in
 * UserDataManager. Cloud save and load go through GooglePlayGame and report their outcome with
 * notice popups; when the player is not signed in, they start a Play Games login instead. The
 * save/load panel is shown only while signed in.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPopup_Setting : UIPopup
{
    [SerializeField] Text Sound;
    [SerializeField] Text Notification;
    [SerializeField] Text Language;
    [SerializeField] Text GooglePlay;
    [SerializeField] Text Review;
    [SerializeField] GameObject GooglePlayButton;
    [SerializeField] GameObject InAppRestoreButton;
    [SerializeField] GameObject GameSaveLoad;

    string sound;
    string notification;
    string language;
    string googleplay;

    void Start()
    {
        // The restore, Play Games and save/load controls start hidden; SetGooglePlay shows
        // save/load again when it finds a login.
        GooglePlayButton.SetActive(false);
        InAppRestoreButton.SetActive(false);
        GameSaveLoad.SetActive(false);
        Transform[] children = transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < children.Length; i++)
        {
            Debug.Log("设置=" + children[i].name);
            // Only active children with these exact names are hidden, because
            // GetComponentsInChildren skips inactive objects by default.
            if (children[i].name == "ButtonReview&Support" || children[i].name == "ButtonNotification")
            {
                children[i].gameObject.SetActive(false);
            }
        }
    }
    void Update() { }

    public void Open()
    {
        // Fills every label for the current state. Each setter looks up its own table code: 402 to
        // 406 cover sound, notification, language, Play Games and review.
        SetSound();
        SetNotification();
        SetLanguage();
        SetGooglePlay();
        SetReview();
    }

    public void OnReset()
    {
        Immortal<UserDataManager>.instance.ResetData();
    }

    void SetSound()
    {
        var word = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(402,
             MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
        if (word != null)
        {
            Sound.text = word.Text;
            Sound.fontSize = word.FontSize;
        }
        else
        {
            Sound.text = "no data";
        }
        // Keeps the text before ON/OFF is added, including the "no data" fallback. OnSound
        // rebuilds the label from it.
        sound = Sound.text;

        // State 0 means on and 1 means off; notifications use the same encoding.
        if (Immortal<UserDataManager>.instance.GetSoundState() == 0)
        {
            Sound.text += "ON";
        }
        else
        {
            Sound.text += "OFF";
        }
    }

    void SetNotification()
    {
        var word = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(403,
             MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
        if (word != null)
        {
            Notification.text = word.Text;
            Notification.fontSize = word.FontSize;
        }
        else
        {
            Notification.text = "no data";
        }
        notification = Notification.text;

        if (Immortal<UserDataManager>.instance.GetNotificationState() == 0)
        {
            Notification.text += "ON";
        }
        else
        {
            Notification.text += "OFF";
        }
    }

    void SetLanguage()
    {
        var word = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(404,
             MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
        if (word != null)
        {
            Language.text = word.Text;
            Language.fontSize = word.FontSize;
        }
        else
        {
            Language.text = "no data";
        }
        language = Language.text;
    }

    void SetGooglePlay()
    {
        var word = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(405,
             MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
        if (word != null)
        {
            GooglePlay.text = word.Text;
            GooglePlay.fontSize = word.FontSize;
        }
        else
        {
            GooglePlay.text = "no data";
        }
        googleplay = GooglePlay.text;
        // The save/load panel follows the login state each time this label is rebuilt.
        if (MonoBehaviourSingleton<GooglePlayGame>.instance.IsLogin())
        {
            GooglePlay.text += "ON";
            GameSaveLoad.SetActive(true);
        }
        else
        {
            GooglePlay.text += "OFF";
            GameSaveLoad.SetActive(false);
        }
    }

    void SetReview()
    {
        var word = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(406,
             MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
        if (word != null)
        {
            Review.text = word.Text;
            Review.fontSize = word.FontSize;
        }
        else
        {
            Review.text = "no data";
        }
    }

    public void OnSound()
    {
        MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick2();
        // Turning sound off stores 1 and pauses Unity's global audio through AudioListener.pause;
        // turning it on stores 0 and resumes it.
        if (Immortal<UserDataManager>.instance.GetSoundState() == 0)
        {
            Immortal<UserDataManager>.instance.SetSoundState(1);
            Sound.text = sound + "OFF";
            AudioListener.pause = true;
        }
        else
        {
            Immortal<UserDataManager>.instance.SetSoundState(0);
            Sound.text = sound + "ON";
            AudioListener.pause = false;
        }
    }

    public void OnNotification()
    {
        // Only stores the state and relabels; nothing here schedules or cancels notifications.
        MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick2();
        if (Immortal<UserDataManager>.instance.GetNotificationState() == 0)
        {
            Immortal<UserDataManager>.instance.SetNotificationState(1);
            Notification.text = notification + "OFF";
        }
        else
        {
            Immortal<UserDataManager>.instance.SetNotificationState(0);
            Notification.text = notification + "ON";
        }
    }

    public void OnLanguage()
    {
        MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick2();

        // Always sets LanguageType.chinese_hans and stores it. All labels are then rebuilt, so the kept
        // label texts used by the toggles come from the new language.
        MonoBehaviourSingleton<LocalizeManager>.instance.ChangeLanguage(LanguageType.chinese_hans);
        Immortal<UserDataManager>.instance.SetLanguageState(LanguageType.chinese_hans);

        SetSound();
        SetNotification();
        SetLanguage();
        SetGooglePlay();
        SetReview();
    }

    public void OnGooglePlay()
    {
        MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick2();
        // When signed in, logout runs and the label is rebuilt straight after LogoutGPGS returns.
        // Otherwise login starts, and the label is rebuilt in its callback whatever the result.
        if (MonoBehaviourSingleton<GooglePlayGame>.instance.IsLogin())
        {
            MonoBehaviourSingleton<GooglePlayGame>.instance.LogoutGPGS();
            SetGooglePlay();
        }
        else
        {
            MonoBehaviourSingleton<GooglePlayGame>.instance.InitializeGPGS((bool result) =>
            {
                SetGooglePlay();
            });
        }
    }

    public void OnReview()
    {
        MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick2();
        // Uses the same store page as the rate popup, built from this app's identifier.
        Application.OpenURL(string.Format("https://play.google.com/store/apps/details?id={0}", Application.identifier));
    }

    public void OnShowAchievement()
    {
        MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick2();
        MonoBehaviourSingleton<GooglePlayGame>.instance.ShowAchievementUI();
#if UNITY_EDITOR
        string saveTest = "dntXvKp1bVXcBpW08p/ss7vvePCMnoXEDUE/RJqO4QEhsnYZpDZ2PD8K8NqHwpN+IYjFfqBXKjaGN1zo8gUE0/xZ1ur08C48Z1zfmdGBIBFKsBvSy3gMCk/eQpzIt1iKkA9ksrK2sEInrygRR1DRBGTyKwJzcc4GuqkpzRpU9bc2QJTpdsMfxugwrkA0kqa2R7CBHhpjtg5Xr/+YgIzCCEDaALYGi3p7IHUTqY6TpO2ljk27Hgc8fnnVQhcO1G6QPNklx0xEsvOsPQ3vgDno2AvDyC/Kl0vKslPpbuZv/yPzjf8UZykwb49YLqXV8xZty57/mQzgFInJeJBdYL/nIytYAmS9QzwpkI2eoGrVbGirSJP12WiLO4XLBl189KVbtRszei1DH+6ipKYEVx9EkXCk9AsTfouhIrGj6tKwqUpGQmp1mvGKZU94G36eGrnVUXJOBbNMWa8fHTASzJlo0fhr179Je5gEeAfyw9iWpiX+IbDeG9Gq7u9tUSEopMHOh8/8I7z/nV7Z0LU9ImTd2ryMw0fzVI9nmgXGWHZ+3hS4Gt4l0Ji0z/ltyQ3Yh+aAU4T8CBtPc+sRVslAa0N+b/mCZRyP7mzXwvUD1gQ2H6e9F5bkymbMuySUkCcDLU1BAYSpDaiaUo+2NsCyTasHlRLlitA7ASmo6S1kFEt4ZYQOOYWTvFKrdg0L1zc4a/wqtCUbuH5fEdYOSmV3PxiP/OB28BZpVVCvV46gLn8dzTsMTlMBBypzLTBX8o8BB3x7zRJWRCLx8Srm+5u1UKvrD4xoiDq4d7aCNhJlRdmeH3JcWMhamN54ysqkbDbgjfkX3VtCL5U5s4MTDcbMvr9aEK4bgB9YXJSxKp4G1EaNVdnw7Nl1N/RO+CIf9BjdiRVyP/slrPE+fy/vGEfTgTKQw8+MtosMAv4S5wnBv0DXAFa1gOKS6DrFA2LDCS9Jagh5D60uL6Ghqyc4aE5jQVizSS72GbhnbZdn3n6mxlfUEMLyvM1s1TIckQoCpbrzBFoLLuw3Tce4Vzr1kcVnmyjP2E2XVhrjoIKZBnH7abDqbUDJl1IIF1uyWulcshBefFx7uthSRNtAMxLGZMEjW37QxscvRjJLdAOb2C8NwpMcVS8lnHeaK3ENHCKxkVCBVhcudU4yX3WFx98PBRiNPxPJP3PfwR8T7lsTVSLjBUGs3sqiQanZfxgVgPIS/pOLHeydhymjbItX/GorpJKAtNcmqTdHISPDY6T6hJMcuCB9x/H3mdrRxFvNY6LUMgvSM9NPg1ArJEzM9nBxHcfsJqTRYzaozWujqzOWwEJqrwI7IQcH7jtaXe3iR44bgp7kiL3lRuuvUE9Zhx2GCJlSe1q8mE4+XSbHOEFF/I9nPhzxaDHdROTIcLbpC47oIgmfI1Rx1jEHI56OvBF3yy/G4poeLygWNUDvhQCvDB0l9oUDF6SMQEI/c3VUrDXs6vRB24BgP6t9NwlJgrGlTi6OltPL+beKOYEQwgjCWpndunUW4Imj5hVpONvpNQwhB8fpcLRKTvdUiY6gLXHMnB/7akoeKaYgcrDQ4T+FKoP5QHtiCruyCfiCTRTnAXCBYJRo7Vb3JX8jtuXVbwQmZtkjXwXGPqhWV4KKiPiU6sQ9bU3bB84F0FwtM4xqNKkK8lMYuFocS2/byl/fsvQ6/R8+9+Mx5NSZC0p8k0TruFxrmJsr/ZEuRZMsprBmqnllePBMs/ofHUI7Wx/pYzAxeUp4DeUTPs6B1Tz589JNzpRmOJRQnZivMBdQs01s1bsJ2AfffUY8oaXxnuMxZ5TXNJdFYbVFHZ30LjyM73pIC4w8B3TzlNju7yWu7tyFBsv5FPnR8sd7fOMhBzHe3AOGAfPyDCltzILFDsse/y09nQxTzsOXLZ+2gDW+8rabVLCOZUYFfFuzmnwYhJNOgPOazUeNxdpLJ8wXscVhWTyc3gc1GyQZZi3Dtlh7fHH/oUKejL12D8X8KeCgBV6M4LyAuVt1i6RMmz4fcLi43knxoUGs1mCnKj592Z8lab7B/U09pyGXtv4umN/crFVPx6FfLUL6iaHgIJW1KiyRpVwH2XO1omuBjxgzq15fCcoYvLacbQu3y1t1kTN9KWp4KXCGXhNW/tX2CJGHN08FXro11avPKou1FCeQjHH3qu9vzDCdTKZJSI+tCp4Ei9fSlX29y0cUDozkwNcM/u/MqYOrfRNj4xBPHodUKoVPmO2qMbkLMeQqf2ITyUiC3zJYi/GBp9yAMPYALbCx4GeSWMqJ5Aqau/GblDb34ovQXoP09WWrWG/3UIp8+zX9k0dapFuEiC4yXZ36oOm0mtcYK2nlRelUcnISqBJ+Q4V9g30xKOmNhsLaFSAawfhR5lCgB5VXevDD6646GSkw/5Lsp9yygXulv9RkmRLHTsPtMGDUYrgRAObXgTKXFB5zJUe02X5NyAw7oWbe7G+qs/S0zs/7xYcNGgWakpe9Ks5r5AcBepaKituwEWbe2nBGnq8iecyjMZH1YqlW3A==";
        Immortal<UserDataManager>.instance.SetUserInfoSaveData(saveTest);
        MonoBehaviourSingleton<GameManager>.instance.ReLoadGame();
#endif
    }

    public void OnInAppRestore()
    {
        // The notice opens whatever result the restore reports.
        MonoBehaviourSingleton<UnityInApp.InAppPurchase>.instance.RestorePurchases((int result) =>
        {
            MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 51);
        });
    }

    public void OnSave()
    {
        // Login is checked when the button is tapped, not read from the shown label.
        if (MonoBehaviourSingleton<GooglePlayGame>.instance.IsLogin())
        {
            string saveData = Immortal<UserDataManager>.instance.GetUserInfoSaveData();
            // The loading overlay covers the upload. Result 1 shows notice 445 and result 0 shows
            // notice 453; any other value only hides the overlay.
            MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(true);
            MonoBehaviourSingleton<GooglePlayGame>.instance.SaveGameData(saveData, (int result) =>
            {
                MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(false);
                if (result == 1)
                {
                    MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 445);
                }
                else if (result == 0)
                {
                    MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 453);
                }
            });
        }
        else
        {
            // Not signed in: tapping Save only starts a login, and the player must tap Save again
            // afterwards.
            MonoBehaviourSingleton<GooglePlayGame>.instance.InitializeGPGS((bool result) =>
            {
                SetGooglePlay();
            });
        }
    }

    public void OnLoad()
    {
        if (MonoBehaviourSingleton<GooglePlayGame>.instance.IsLogin())
        {
            // Load first asks for confirmation with notice 446. Only OK, which reports 1, starts
            // the download.
            MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKCancel, 446 ,
                (int result) =>
                {
                    if (result == 1)
                    {
                        MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(true);
                        MonoBehaviourSingleton<GooglePlayGame>.instance.LoadGameData((string loadResult) =>
                        {
                            MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(false);
                            // A null result means nothing was loaded; notice 453 is shown and the
                            // current data is not replaced.
                            if (loadResult != null)
                            {
                                try
                                {
                                    // If applying the data or reloading throws, notice 453 is
                                    // shown. The success notice 447 is reached only when both
                                    // calls return normally.
                                    Immortal<UserDataManager>.instance.SetUserInfoSaveData(loadResult);
                                    MonoBehaviourSingleton<GameManager>.instance.ReLoadGame();
                                    MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 447);
                                }
                                catch (Exception)
                                {
                                    MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 453);
                                }
                            }
                            else
                            {
                                MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 453);
                            }
                        });
                    }
                });
        }
        else
        {
            // As with Save, a player who is not signed in only gets the login, and must tap Load
            // again afterwards.
            MonoBehaviourSingleton<GooglePlayGame>.instance.InitializeGPGS((bool result) =>
            {
                SetGooglePlay();
            });
        }
    }
}
