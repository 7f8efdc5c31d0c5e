/*
 * Holds inspector-set announcer clips. Say plays a clip on the shared sound-effect source,
 * replacing whatever it was playing, and returns the clip length so callers can wait for it; a
 * null clip plays nothing and returns 0.
 */
using UnityEngine;

[System.Serializable]
public class AnnouncerVoices
{
    public AudioClip startup;
    public AudioClip choose_character;
    public AudioClip starting_song;
    public AudioClip the_winner_is;
    public AudioClip adventure;
    public AudioClip credits;
    public AudioClip settings;
    public AudioClip goodbye;

    public static float Say(AudioClip clip, float volume = 1f)
    {
        if(clip != null){
            CTools.soundEffects.Stop();
            CTools.soundEffects.clip = clip;
            CTools.soundEffects.volume = volume;
            CTools.soundEffects.Play();
            return clip.length;
        }else{
            return 0f;
        }
    }
}
