/*
 * Runs a song for play. After a lead-in it starts the audio, and each frame it copies the audio
 * time into the static clipTime that notes use to place themselves. Notes are spawned one per
 * frame from the song's notes array shortly before they are due. The nearest live note, held by
 * DisplayedNote, drives the NotePlayed event, a background glow and stage light flashes. When the
 * audio stops after having started, GameEnded fires once. Play must follow Awake, which creates
 * the AudioSource, and much of the state is static and shared with the tutorial subclass.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MusicSheet : MonoBehaviour {
	
	public static readonly float barLenght = 268; //Static
	public static readonly float smoothTime = 25; //Static

	[Range(0.5f, 3.0f)]
	public float showDuration = 1.5f; //How many seconds notes are visible before hitting

	private float startTimeWait = 5.0f;
	/// <summary>
	/// A value below -100 means no song is waiting to start. Play sets it to the current time, and
	/// the start code sets it to -100 once the audio begins.
	/// </summary>
	private float realStartTime = -1000.0f; 
	public SpriteRenderer stage_out_1;
	public SpriteRenderer stage_out_2;
	private readonly float stageOutColorDuration = 0.2f;
	private float nextStageOutColor;
	public Color stageOutColor = Color.white;

	public static float clipTime = 0; //current song time

	//dependeces
	protected AudioSource audioSource;
	protected Transform noteRoot;

	//current song status
	public static float syncError {
		get { 
			return SavableData.GetSettings ().syncError;
		}
		set { 
			SavableData.GetSettings ().syncError = value;
		}
	}

	protected static MusicSheet _cur = null;
	public static MusicSheet current {
		get {
			return _cur;
		}
	}
	/// <summary>
	/// Index of the next note to spawn; it also becomes the ID given to that note.
	/// </summary>
	protected static uint currentNoteID = 0;
	private bool started = false;

	private bool ended = false;
	/// <summary>
	/// ID of the last note that fired NotePlayed, so each note fires it only once.
	/// </summary>
	private int lastCenteredNote = -1;

	protected void Awake() {
		_cur = this;
		//start note time
		clipTime = -startTimeWait; //standard time before starting floating towards target
		if (GameObject.Find ("stage_out")) {
			stage_out_1 = GameObject.Find ("stage_out").GetComponent<SpriteRenderer> ();
			stage_out_2 = GameObject.Find ("stage_out_2").GetComponent<SpriteRenderer> ();
		}
		SetUp ();
	}
	protected void SetUp() {
		noteRoot = transform.Find ("note_root");
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.loop = false;
	}
	protected void Update() {
		if (ended) {
			return;
		}

		// Pitch 0 stops the track advancing while the game is paused.
		audioSource.pitch = (PauseMenu.isPaused ? 0 : 1);

		// Reset to the dim default each frame; the glow below overrides it only while a note is
		// due.
		GetComponent<Image> ().color = new Color(0, 0, 0, 0.39215687f);
		if (audioSource.isPlaying) {
			clipTime = audioSource.time; //The actual runtime; the timer
			TryGenerateNextNote ();
			
			// True once the clock reaches the nearest note, and it stays true until a later note
			// becomes the nearest.
			if (GetCurrentNote () != null && clipTime >= GetCurrentNoteTime()) {
				if(lastCenteredNote != GetCurrentNoteID()) {
					EventManager.TriggerEvent("NotePlayed");
					lastCenteredNote = GetCurrentNoteID();

					BlinkStageOutColor(new Color (0.22f, 0.22f, 0.22f, 1));

					if(SavableData.GetSettings().enableLedEffect) {
						for(int i = 0; i < GamepadsAPI.gamepads.Length; i ++) {
							if(GamepadsAPI.gamepads[i].assigned) {
								// Random.Range with ints excludes 255, so each colour channel is
								// 50 to 254.
								Steamworks.SteamController.SetLEDColor(GamepadsAPI.gamepads[i].steamInput, (byte)UnityEngine.Random.Range(50, 255), (byte)UnityEngine.Random.Range(50, 255), (byte)UnityEngine.Random.Range(50, 255), 0);
							}
						}
					}
				}

				// A score of 1 gives the full yellow glow, and a score of 0 gives the default dark
				// tint.
				float dimness = 1 - GetScoreValueNow();
				if(dimness < 0) {
					dimness = 0;
				}
				GetComponent<Image> ().color = Color.Lerp (new Color(1, 1, 0, 0.47058824f), new Color(0, 0, 0, 0.39215687f), dimness);
			}
		} else if (!started) {
			// Lead-in: clipTime climbs from -startTimeWait to 0, which lets notes scroll in before
			// the audio starts.
			if (realStartTime > -100) {
				clipTime = Time.time - realStartTime - startTimeWait;

				if (Time.time - realStartTime >= startTimeWait) {
					audioSource.Play ();
					started = true;
					// The sentinel stops this branch from running again, and started sends a later
					// stop to MusicEnded.
					realStartTime = -100;
				}
				TryGenerateNextNote ();
			} else {
				clipTime = -startTimeWait;
			}
		} else {
			// The audio has stopped after starting, so the song is over; ended then blocks every
			// later Update.
			MusicEnded ();
		}
		if (CTools.onMainMenu == false) {
			if (Time.time > nextStageOutColor) {
				if (stage_out_1.color != Color.black) {
					stage_out_1.color = stage_out_2.color = Color.black;
				}
			} else {
				// Fades from the blink colour to black over 0.2 s. E.g. 0.1 s after a blink the
				// colour is halfway between them.
				stage_out_1.color = stage_out_2.color = Color.Lerp (Color.black, stageOutColor, (nextStageOutColor - Time.time) / stageOutColorDuration);
			}
		}
	}

	//INGAME:
	//static
	public static void BlinkStageOutColor(Color color) {
		// Works on the current sheet, so _cur must be set.
		_cur.nextStageOutColor = Time.time + _cur.stageOutColorDuration;
		_cur.stageOutColor = color;
	}

	protected void TryGenerateNextNote() {
		// Spawns at most one note per frame, once that note is within showDuration plus 0.5 s of
		// the clock. E.g. with 1.5 s, a note at 12 s spawns when clipTime reaches 10.
		if (song != null && song.notesArray != null && currentNoteID < song.notesArray.Length
			&& song.notesArray [currentNoteID].time <= MusicSheet.clipTime + showDuration + 0.5f) { //the 0.5 is lag time
			GameObject note = Instantiate (CTools.instance.notePrefab, noteRoot);
			// The ID equals the note's array index, which DisplayedNote relies on to find the
			// note's neighbours.
			note.GetComponent<DisplayedNote> ().SetUp (song.notesArray [currentNoteID], currentNoteID);
			
			currentNoteID++;
		}
	}

	public virtual void Play(GameMusic music) {
		SongNameShower.ShowMusicName (music.name);
		if (CTools.instance.announcerVoices.starting_song) {
			// The lead-in lasts as long as the announcer clip minus 0.15 s, or 2 s when there is
			// no clip.
			startTimeWait = CTools.instance.announcerVoices.starting_song.length - 0.15f;
			AnnouncerVoices.Say (CTools.instance.announcerVoices.starting_song, 1f);
		} else {
			startTimeWait = 2;
		}
		song = music;
		audioSource.clip = music.track;
		realStartTime = Time.time;
		// Both cursors restart at the first note of the new song.
		currentNoteID = 0;
		nextNoteToPlayID = 0;
	}

	public virtual void Stop() {
		audioSource.Stop ();
	}

	public static float GetScoreValueNow() {
		if (DisplayedNote.currentActiveNote != null) {
			// The stored sync offset is added to the clock before scoring.
			return DisplayedNote.currentActiveNote.GetNoteScoreAtTime (clipTime + syncError);
		} 
		return 0;
	}

	public static float GetCurrentNoteTime() {
		if (DisplayedNote.currentActiveNote != null) {
			return DisplayedNote.currentActiveNote.noteTime;
		} 
		return -1;
	}
	public static int GetCurrentNoteID() {
		if (DisplayedNote.currentActiveNote != null) {
			return (int)DisplayedNote.currentActiveNote.uniqueID;
		} 
		return -1;
	}
	public static DisplayedNote GetCurrentNote() {
		if (DisplayedNote.currentActiveNote != null) {
			return DisplayedNote.currentActiveNote;
		}
		return null;
	}

	public static bool IsActive() {
		return current != null && current.audioSource.isPlaying;
	}
	public static bool HaveNote() {
		return DisplayedNote.currentActiveNote != null;
	}

	public static bool CanPlayNewNote(int lastPlayedNoteID) {
		// Allows one play per note: true when no note is current or when the caller's last played
		// ID is below the current one.
		return GetCurrentNoteID () == -1 || lastPlayedNoteID < GetCurrentNoteID ();
	}


	public static GameMusic song = null;

	public static float GetClipLenght() {
		return current.audioSource.clip.length;
	}

	private void MusicEnded() {
		EventManager.TriggerEvent ("GameEnded");
		ended = true;
	}

	private static int nextNoteToPlayID = 0;
	/// <summary>
	/// Moves a shared cursor past notes due within 0.1 s and returns the real time of the next one.
	/// Past the last note it returns 10000000. Only this method moves the cursor forwards; Play
	/// sets it back to the first note.
	/// </summary>
	public static float GetNextNoteTime() {
		while (Time.time >= RealtimeNoteTimeOf (nextNoteToPlayID) - 0.1f) {
			nextNoteToPlayID ++;
		}
		return RealtimeNoteTimeOf (nextNoteToPlayID);
	}

	public static float RealtimeNoteTimeOf(int noteID) {
		if (noteID >= song.notesArray.Length) {
			return 10000000;
		} else {
			// Maps song time to game time as now, minus the song clock, plus the note time. E.g.
			// Time.time 100, clipTime 20 and a note at 21.5 give 101.5.
			return Time.time - clipTime + song.notesArray [noteID].time;
		}
	}

	public static float RealtimeNoteTimeOf(MusicNote note) {
		return Time.time - clipTime + note.time;
	}
}
