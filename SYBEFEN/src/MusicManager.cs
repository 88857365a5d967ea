/*
 * Plays the music on one AudioSource: switching and looping clips, the finish jingle followed by
 * a loop, resuming a level after a continue, and the beat clock the tutorial runs on.
 */
using System;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    /// <summary>
    /// Raised on every beat of the clip ChangeMusicDelayed started, while isSendBeats holds.
    /// </summary>
    public static event Action onBeat;
    public static bool isSendBeats;

    public AudioSource audioSource;

    private AudioClip nextClip;
    private bool nextLoop;
    private float timeBetweenBeats;
    private float timeToBeat;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (!isSendBeats || timeBetweenBeats <= 0)
        {
            return;
        }

        timeToBeat -= Time.deltaTime;
        if (timeToBeat <= 0)
        {
            timeToBeat += timeBetweenBeats;

            if (onBeat != null)
            {
                onBeat();
            }
        }
    }

    public void LoadMusic(AudioClip clip)
    {
        clip.LoadAudioData();
    }

    public void UnloadMusic(AudioClip clip)
    {
        clip.UnloadAudioData();
    }

    public void ChangeMusic(AudioClip clip, bool loop = false)
    {
        CancelInvoke("PlayNextClip");

        audioSource.Stop();
        audioSource.clip = clip;
        audioSource.loop = loop;
        audioSource.Play();
    }

    /// <summary>
    /// Starts the clip after the delay; from then on onBeat is raised every timeBetweenBeats,
    /// the first time as the clip starts.
    /// </summary>
    public void ChangeMusicDelayed(AudioClip clip, bool loop, float delay, float timeBetweenBeats)
    {
        nextClip = clip;
        nextLoop = loop;
        this.timeBetweenBeats = timeBetweenBeats;
        Invoke("PlayDelayedClip", delay);
    }

    /// <summary>
    /// Plays the finish jingle once, then loops the next clip.
    /// </summary>
    public void LevelFinishedMusic(AudioClip finishClip, AudioClip thenLoopClip)
    {
        ChangeMusic(finishClip);
        nextClip = thenLoopClip;
        nextLoop = true;
        Invoke("PlayNextClip", finishClip.length);
    }

    /// <summary>
    /// Resumes the current clip at the given time, the point where the player failed.
    /// </summary>
    public void ContinueMusicAt(float time)
    {
        audioSource.Play();
        audioSource.time = time;
    }

    /// <summary>
    /// True while the music plays; GameManager's game clock only runs then, so the notes keep time
    /// with the music.
    /// </summary>
    public bool MusicLoaded()
    {
        return audioSource.isPlaying;
    }

    /// <summary>
    /// Dips the music for a moment (a failed note).
    /// </summary>
    public void SilenceMusicEffect()
    {
        audioSource.volume = 0.2f;
        Invoke("RestoreVolume", 0.3f);
    }

    private void RestoreVolume()
    {
        audioSource.volume = 1f;
    }

    private void PlayNextClip()
    {
        ChangeMusic(nextClip, nextLoop);
    }

    private void PlayDelayedClip()
    {
        ChangeMusic(nextClip, nextLoop);
        timeToBeat = 0;
        isSendBeats = true;
    }
}
