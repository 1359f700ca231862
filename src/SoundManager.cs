/*
 * Plays game audio. A looping background track uses its own source, button clicks play as
 * overlapping one-shots on a shared source, and other effects use a pool of ten AudioSources
 * created at startup. Each effect takes a source out of the pool, and a coroutine puts it back
 * once the clip's length has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviourSingleton<SoundManager>
{
    [SerializeField]
    private AudioClip BGSound;
    [SerializeField]
    private AudioSource BGPlayer;
    [SerializeField]
    private AudioClip GameStart;
    [SerializeField]
    private AudioClip ButtonClick;
    [SerializeField]
    private AudioClip ButtonClick2;
    [SerializeField]
    private AudioSource SoundPlayer01;
   
    /// <summary>
    /// Free effect sources; a source is missing from this list while its clip plays.
    /// </summary>
    List<AudioSource> audioSourcePool = new List<AudioSource>();
    List<AudioSource> audioSourcePlayList = new List<AudioSource>();

    void Start()
    {
        // Ten sources means at most ten effects can overlap, and a PlayEffectSound call made
        // before Start runs finds the pool empty.
        for (int i = 0; i < 10; ++i)
        {
            AudioSource source = this.gameObject.AddComponent<AudioSource>();
            audioSourcePool.Add(source);
        }
    }

    void Update()
    {

    }

    public void PlayBGSND()
    {
        // Assigning the clip and calling Play restarts the track from the start even if it was
        // already playing.
        BGPlayer.clip = BGSound;
        BGPlayer.loop = true;
        BGPlayer.Play();
    }

    public void PlayGamePlay()
    {
        PlayEffectSound(GameStart);
    }

    public void PlayButtonClick()
    {
        // PlayOneShot on one shared source lets rapid clicks overlap instead of cutting each other
        // off.
        SoundPlayer01.PlayOneShot(ButtonClick);
    }
    public void PlayButtonClick2()
    {
        SoundPlayer01.PlayOneShot(ButtonClick2);
    }

    public void PlayEffectSound(AudioClip clip)
    {
        // When every pooled source is busy, the clip is skipped silently rather than queued.
        if (audioSourcePool.Count > 0)
        {
            AudioSource source = audioSourcePool[0];
            source.PlayOneShot(clip);
            audioSourcePool.RemoveAt(0);
            // WaitForSeconds uses scaled time, so a lower Time.timeScale keeps the source out of
            // the pool for longer than the clip lasts.
            StartCoroutine(PlaySoundWait(source, clip.length));
        }
    }

    IEnumerator PlaySoundWait(AudioSource source, float time)
    {
        yield return new WaitForSeconds(time);
        audioSourcePool.Add(source);
    }


}
