/*
 * Fades the menu music to the given clip whenever the object is enabled.
 */
using UnityEngine;

public class SetSongOnEnable : MonoBehaviour {
	public AudioClip song;
	
	void OnEnable() {
		CanvasMenu.musicManager.FadeTo (song, 0.1f);
	}
}
