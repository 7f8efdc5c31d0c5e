/*
 * Describes one playable song and lazily loads its note timings from a MIDI mapping, caching them
 * until the session replaces them. A static helper writes a notes array as JSON to the desktop.
 */
using UnityEngine;
using System;
using System.IO;
using MidiTools;

[Serializable]
public class GameMusic {
	public string name;
	public AudioClip track;
	public float mapDelay;
	[Header("Music info")]
	public Difficulty trackDifficulty = Difficulty.normal;
	public bool mustBeUnlocked;
	public string midiMappingName = "";

	/// <summary>
	/// An empty array means the notes are not loaded yet, so the getter tries the load again for as
	/// long as it stays empty.
	/// </summary>
	private MusicNote[] loadedNotes = new MusicNote[0];
	public MusicNote[] notesArray { 
		get {
			try {
				if(loadedNotes.Length == 0) {
					if(midiMappingName != null && midiMappingName.Length > 0) {
						loadedNotes = MidiReader.GetMusicNoteArray(midiMappingName, mapDelay);
					}else {
						// With no mapping name, a fresh empty array is returned and nothing is
						// cached.
						return new MusicNote[0];
					}
				}
				return loadedNotes;
			}catch(Exception ex) {
				Debug.LogError ("ERROR: music json is probably corrupted.\nTry to delete auto generated text in file.\n\n" + ex);
				return new MusicNote[0];
			}
		}
	}
	public MusicRefrain[] refrains;

	public void LoadFromFile() {
	}

	public static string SaveToFile(MusicNote[] notesArray, string songName) {
		string output = "";
		string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop); //For testing purpose
		string filename = songName + ".mkm";
		Debug.Log ("Saving to " + Path.Combine(folder, filename));
		output = JsonHelper.ToJson (notesArray, false);
		if (File.Exists (Path.Combine(folder, filename))) {
			File.Delete(Path.Combine(folder, filename));
		}
		StreamWriter writer = File.CreateText (Path.Combine(folder, filename));
		writer.Write (output);
		writer.Close ();
		// Returns the folder, not the full file path.
		return folder;
	}

	public void OverrideNotesForSession(MusicNote[] newNotes) {
		// Replaces the cache in memory only. Later reads of notesArray return these notes unless
		// the array is empty.
		loadedNotes = newNotes;
	}
}
