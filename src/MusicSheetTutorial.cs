/*
 * Drives the tutorial room as a MusicSheet without a song. The clock is the seconds since
 * Activate, a note is spawned every 0.5 s, and a metronome click plays on each beat, accented
 * every fourth. Activate and Deactivate switch the room on and off, point the shared current sheet
 * at it or clear it, and reset or restore the characters.
 */
using UnityEngine;

/// <summary>
/// Music sheet used in the tutorial room
/// </summary>
public class MusicSheetTutorial : MusicSheet {
	private static MusicSheetTutorial this_instance = null;
	public static MusicSheetTutorial instance {
		get {
			if (this_instance == null) {
				this_instance = FindObjectOfType<MusicSheetTutorial>();
			}
			return this_instance;
		}
	}
	public static bool isOnTutorialRoom {
		get {
			return instance != null && instance.gameObject.activeSelf;
		}
	}

	public static readonly float noteLen = 0.5f; //seconds per note

	public AudioClip metronome_sound;
	public AudioClip metronome_pitch;
	protected float startTime;

	protected void Awake() {
		// SetUp creates the AudioSource and note root before the object is switched off, so they
		// exist when Activate turns it back on.
		SetUp ();
		this_instance = this;
		Deactivate ();
	}
	
	protected void Update() {
		if (instance.gameObject.activeSelf) {
			//Little differences: notes are at a constant pace, a metronome plays and notes keep being generated without a song
			clipTime = GetTimeFromActivation();
			TryGenerateNextNote ();
			// playedNoteSoundID counts beats; beat n sounds once the time reaches n * 0.5 s.
			if (GetTimeFromActivation() >= noteLen * playedNoteSoundID) {
				if (playedNoteSoundID % 4 == 0) { //on every 4th beat
					audioSource.PlayOneShot (metronome_pitch);
				} else {
					audioSource.PlayOneShot (metronome_sound);
				}
				playedNoteSoundID ++;
			}
		}
	}

	protected void TryGenerateNextNote() {
		// Note n sits at n * 0.5 s and is spawned once it is within showDuration plus 0.5 s of the
		// clock, at most one per frame.
		if (noteLen * currentNoteID <= GetTimeFromActivation() + showDuration + 0.5f) { //the 0.5 is lag time
			DisplayedNote newNote = Instantiate (CTools.instance.notePrefab, noteRoot).GetComponent<DisplayedNote>();
			MusicNote data = new MusicNote(noteLen * currentNoteID, NoteType.standard);
			// The tutorial flag keeps DisplayedNote from looking up neighbours in the song.
			newNote.SetUp(data, currentNoteID, true);
			currentNoteID ++;
		}
	}

	public static void Activate() {
		playedNoteSoundID = 0;
		currentNoteID = 0;
		// Restarts the clock; both counters restart with it.
		instance.startTime = Time.time;
		instance.gameObject.SetActive (true);
		_cur = instance;
		foreach (CharacterInterface character in CharacterInterface.characters) {
			character.ResetLastPlayedNoteID();
		}
	}

	public static void Deactivate() {
		instance.gameObject.SetActive (false);
		_cur = null;
		// Clears the shared nearest note so that nothing stale is scored after leaving.
		DisplayedNote.currentActiveNote = null;
		foreach (CharacterInterface character in CharacterInterface.characters) {
			character.HealUp(100);
			character.RemoveItem();
		}
	}

	protected float GetTimeFromActivation() {
		return Time.time - startTime;
	}

	private static int playedNoteSoundID = 0;
}
