/*
 * Plays crowd and kill-streak voice clips through the shared CTools sound source. Kill-streak
 * clips are queued one after another instead of overlapping, using a running end time and
 * coroutines hosted on the CTools instance, since this serializable class is not a component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ExternalVoices
{
    public bool enableKillStreak = true;
    public AudioClip crowd_cheer_sound;
    public AudioClip[] killStreakSounds, killStreakGrowlSounds;
    /// <summary>
    /// Time at which the last queued kill-streak clip finishes.
    /// </summary>
    float nextFreeTime = 0;

    public void PlayCrowdCheerSound()
    {
        CTools.soundEffects.PlayOneShot(crowd_cheer_sound);
    }

    public void PlayKillStreakSound(int killStreackLenght, bool isGrowl)
    {
        // The streak length starts at 1 and becomes a zero-based index; streaks longer than the
        // list use the last clip.
        killStreackLenght --;
        if (enableKillStreak)
        {
            if (killStreackLenght >= killStreakSounds.Length)
            {
                killStreackLenght = killStreakSounds.Length - 1;
            }
            AudioClip sound = null;
            // When a growl is asked for and the slot has no growl clip, the else branch does not
            // apply either, so nothing plays.
            if (isGrowl && killStreakGrowlSounds[killStreackLenght] != null)
            {
                if (killStreakGrowlSounds[killStreackLenght] != null)
                    sound = killStreakGrowlSounds[killStreackLenght];
            }
            else if(!isGrowl && killStreakSounds[killStreackLenght] != null && killStreakSounds[killStreackLenght] != null)
            {
                    sound = killStreakSounds[killStreackLenght];
            }
            if (sound != null)
            {
                float timeToWait = 0;
                // At t 10 with nothing pending, the wait is 0 and a 2-second clip pushes
                // nextFreeTime to 12; a call at t 11 then waits 1 second and starts when the first
                // clip ends.
                if (Time.time > nextFreeTime)
                {
                    nextFreeTime = Time.time;
                }
                else
                {
                    timeToWait = nextFreeTime - Time.time;
                }

                CTools.instance.StartCoroutine(PlayQueued(sound, timeToWait));

                nextFreeTime += sound.length;
            }
        }
    }

    System.Collections.IEnumerator PlayQueued(AudioClip clip, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        CTools.soundEffects.PlayOneShot(clip);
    }
}
