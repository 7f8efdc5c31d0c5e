/*
 * Records note timings for the selected song. While recording, gamepad 0 buttons add a note at the
 * current playback time, and stopping writes the notes to a file and makes them the song's notes
 * for this session. Record toggles are limited to one per second, and changing song or leaving
 * first ends any recording in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SongEditor : MonoBehaviour {
	public Text title;
	public Text recText;

	private int indexSong = 0;

	private List<MusicNote> notes = new List<MusicNote>();
	private bool recording = false;
	/// <summary>
	/// Earliest time the next record toggle is accepted; setting it to 0 forces the next toggle
	/// through.
	/// </summary>
	private float nextExport;

	void Start() {
		if (CTools.instance.musics == null || CTools.instance.musics.Length == 0) {
			Debug.LogError ("No songs found in CTools!");
			CanvasMenu.instance.BackToMenu ();
		} else {
			indexSong = 0;
			gameObject.AddComponent<AudioSource> ();
			GetComponent<AudioSource> ().loop = false;
			GetComponent<AudioSource> ().playOnAwake = false;
			SelectCurrentIndexSong ();
		}
	}
	
	void Update() {
		if (recording && GamepadsAPI.gamepads [0].assigned) {
			if(GamepadsAPI.gamepads[0].GetButtonDown(ControllerButton.B_LEFT)) {
				// The left button adds a standard note and the up button a long note, both stamped
				// with the audio time.
				notes.Add (new MusicNote (GetComponent<AudioSource> ().time, NoteType.standard));
			}else if(GamepadsAPI.gamepads[0].GetButtonDown(ControllerButton.B_UP)) {
				notes.Add (new MusicNote (GetComponent<AudioSource> ().time, NoteType.longnote));
			}
		}
	}

	/// <summary>
	/// Leaving the editor mid-recording still saves what was recorded, even within the one-second
	/// toggle limit.
	/// </summary>
	void OnDisable() {
		if (recording) {
			nextExport = 0;
			StartStopRecording ();
		}
	}

	public void StartStopRecording() {
		if (Time.time > nextExport) {
			nextExport = Time.time + 1.0f;
			recording = !recording;
			if(recording) {
				recText.text = "Stop";
				GetComponent<AudioSource> ().Stop ();
				// Each take starts from the beginning of the track with an empty list.
				notes.Clear ();
				GetComponent<AudioSource> ().Play ();
			}else {
				recText.text = "Record";
				GetComponent<AudioSource> ().Stop ();
				
				Debug.Log ("Saved " + notes.Count + " notes for song " + CTools.instance.musics [indexSong].name);
				
				// The file is named after the audio clip's name, not the song's display name.
				GameMusic.SaveToFile (notes.ToArray (), CTools.instance.musics [indexSong].track.name);
				// Passes a fresh array copy, then the list is emptied for the next take.
				CTools.instance.musics [indexSong].OverrideNotesForSession (notes.ToArray ());
				notes.Clear ();
			}
		}
	}

	/// <summary>
	/// Changing song while recording first stops and saves the current take, even within the
	/// one-second toggle limit.
	/// </summary>
	public void LeftSong() {
		if (recording) {
			nextExport = 0;
			StartStopRecording ();
		}
		indexSong--;
		if (indexSong < 0) {
			// Wraps around to the last song.
			indexSong = CTools.instance.musics.Length - 1;
		}
		SelectCurrentIndexSong ();
	}

	public void RightSong() {
		if (recording) {
			nextExport = 0;
			StartStopRecording ();
		}
		indexSong++;
		if (indexSong >= CTools.instance.musics.Length) {
			// Wraps around to the first song; any take in progress was saved above.
			indexSong = 0;
		}
		SelectCurrentIndexSong ();
	}

	private void SelectCurrentIndexSong() {
		title.text = CTools.instance.musics [indexSong].name;
		// Stops playback so the new clip plays only when recording begins.
		GetComponent<AudioSource> ().Stop ();
		GetComponent<AudioSource> ().clip = CTools.instance.musics [indexSong].track;
	}

	public void ExportCurrent() {
		if (Time.time > nextExport) {
			nextExport = Time.time + 1.0f;
		}
	}
}
