/*
 * Plays background music by giving its AudioSource a new clip named after the track and starting
 * it; while MuteMode is set, PlayBgm returns early, but StopBgmImmediately stops regardless.
 */
using UnityEngine;

/**
 * BGM再生
 */
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    public AudioSource bgmSource;

    public bool MuteMode { get; set; }

    public void PlayBgm(string bgmName)
    {
        if (this.MuteMode)
        {
            return;
        }

        this.bgmSource.clip = new AudioClip { name = bgmName };
        this.bgmSource.Play();
    }

    public void StopBgmImmediately()
    {
        this.bgmSource.Stop();
    }
}
