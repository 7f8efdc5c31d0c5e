/*
 * Plays menu music on two looping AudioSources so that one clip can cross-fade into another. When
 * usingRightSource is true, source1 is the current source. PlayAt and Stop reset the flag to true,
 * and each completed cross-fade swaps it. maxVolume, set by ForceVolume, is the ceiling that every
 * fade ramps to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuMusicManager : MonoBehaviour
{
	public AudioClip music_main_theme;
	public AudioClip music_main_theme_minimal;
	public AudioClip music_main_theme_8bit;
	public AudioClip music_main_theme_8bit_orchestral;

	AudioSource source1;
	AudioSource source2;
	bool usingRightSource = true;

	float maxVolume = .6f;

	void Awake()
    {
       source1 = gameObject.AddComponent<AudioSource>();
       source1.loop = true;

       source2 = gameObject.AddComponent<AudioSource>();
       source2.loop = true;
    }
	
	public void Stop()
	{
		source1.Stop();
		source2.Stop();
		source1.clip = source2.clip = null;
		usingRightSource = true;
	}

	/// <summary>
	/// Play the clip instantly from the given time.
	/// </summary>
	/// <param name="clip">Clip.</param>
	/// <param name="time">Time.</param>
	public void PlayAt(AudioClip clip, float time)
	{
		source2.Stop();

		source1.Stop();
		source1.clip = clip;
		source1.time = time;
		source1.Play();	
		usingRightSource = true;
	}

	public void ForceVolume(float volume)
	{
		if(volume > 1)
			volume = 1;
		if(volume < 0)
			volume = 0;

		maxVolume = volume;
		source1.volume = source2.volume = volume;
	}

	/// <summary>
	/// Cross-fades to the clip.
	/// </summary>
	/// <param name="toClip">Clip.</param>
	/// <param name="duration">Duration.</param>
	public void FadeTo(AudioClip toClip, float duration = 0.1f)
	{
		StartCoroutine(FadeToCR(toClip, duration));
	}

	IEnumerator FadeToCR(AudioClip toClip, float duration)
	{

		// If source1 is current but has no clip or has stopped, the new clip starts at full volume
		// with no fade, and the flag is left unchanged.
		if(usingRightSource && (source1.clip == null || !source1.isPlaying))
		{
			source1.clip = toClip;
			source1.volume = maxVolume;
			source1.Play();	
			yield break;
		}
		if(usingRightSource)
		{
			source2.volume = 0;
			source2.clip = toClip;
			source2.Play();
			// The incoming clip starts at the outgoing clip's playback position.
			source2.time = source1.time;
			float startTime = Time.time;
			while(Time.time <= startTime + duration)
			{
				// Linear ramp: with a duration of 0.5, 0.25 s in gives r = 0.5, so both sources
				// play at half maxVolume.
				float r = ((Time.time - startTime) / duration) ;
				source1.volume = (1-r)*maxVolume;
				source2.volume = r*maxVolume;
				yield return new WaitForEndOfFrame();
			}

			//finish fading
			source2.volume = maxVolume;

			// Stops the faded-out source. A null toClip leaves only silence, which is how
			// StartMatchCR uses it.
			source1.Stop();

		}
		else
		{
			source1.volume = 0;
			source1.clip = toClip;
			source1.Play();
			source1.time = source2.time;
			float startTime = Time.time;
			while(Time.time <= startTime + duration)
			{
				float r = ((Time.time - startTime) / duration) ;
				source2.volume = (1-r)*maxVolume;
				source1.volume = r*maxVolume;
				yield return new WaitForEndOfFrame();
			}

			//finish fading
			source1.volume = maxVolume;


			source2.Stop();
		}
		usingRightSource = !usingRightSource;
	}
}
