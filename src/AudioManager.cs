/*
 * Plays delayed one-shot sounds through coroutines and cross-fades the music source.
 * FadeInOutTransition starts a fade to silence. Update then swaps in the target clip, plays it and
 * fades back up to the volume read at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource music;
    public AudioSource sfx;
    public float musicFadeSpeed;
    bool fadeInMusic = false;
    bool fadeOutMusic = false;
    AudioClip targetClip = null;
    float musicVolume;

    void Start()
    {
        musicVolume = music.volume;
    }

    void Update()
    {
        // A transition requested during a fade-in waits until the fade-in ends, because the
        // fade-out branch is skipped in the meantime.
        if (fadeInMusic)
        {
            // Lerping by deltaTime times musicFadeSpeed closes a fraction of the remaining gap
            // each frame, for example 4% at speed 2 and 0.02 s. The volume therefore only nears
            // its goal, and the 0.01 tolerances are what end each fade.
            music.volume = Mathf.Lerp(music.volume, musicVolume, Time.deltaTime * musicFadeSpeed);
            if (music.volume.FastApproximately(musicVolume, 0.01f))
            {
                fadeInMusic = false;
            }
        }
        else if (fadeOutMusic)
        {
            music.volume = Mathf.Lerp(music.volume, 0, Time.deltaTime * musicFadeSpeed);
            if (music.volume < 0.01f)
            {
                fadeOutMusic = false;
                if (targetClip != null)
                {
                    music.clip = targetClip;
                    music.Play();
                    fadeInMusic = true;
                }
                targetClip = null;
            }
        }
    }

    public void PlayOneShotDelayed(AudioSource a, AudioClip clip, float delay, float volumeScale = 1f, float pitch = 1f)
    {
        StartCoroutine(PlayOneShotDelayedCoroutine(a, clip, volumeScale, pitch, delay));
    }

    IEnumerator PlayOneShotDelayedCoroutine(AudioSource a, AudioClip clip, float volumeScale, float pitch, float delay)
    {
        yield return new WaitForSeconds(delay);
        a.PlayOneShot(clip, volumeScale, pitch);
    }

    public void FadeInOutTransition(AudioClip targetClip)
    {
        fadeOutMusic = true;
        this.targetClip = targetClip;
    }
}
