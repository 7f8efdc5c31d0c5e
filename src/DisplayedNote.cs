/*
 * Places one note image on the scrolling bar each frame from the shared song clock, fades it in
 * and out at the bar's edges, and destroys it once it has scrolled past. SetUp must run first: it
 * fixes the note's time, hit window and tint, and until then the initialized check keeps Update
 * idle. Every live note compares itself with the static currentActiveNote each frame, so that
 * field ends up holding the note nearest the clock, which MusicSheet reads to score input. A
 * global event switches the image between the normal sprite and a direction sprite picked at
 * random in SetUp.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class DisplayedNote : MonoBehaviour {
	/// <summary>
	/// Shared by all notes. It is replaced whenever a live, initialized note is closer to the clock
	/// than the one it holds.
	/// </summary>
	public static DisplayedNote currentActiveNote = null;

	public MusicNote thisNote;
	public MusicNote previousNote;
	public MusicNote nextNote;

	//Final attack fields
	public Sprite[] upDownLeftRight_noteSprites;
	/// <summary>
	/// Index of the note in the song's notes array. CalculateNearbieNotes reads neighbours at
	/// uniqueID - 1 and + 1, so it must match that position.
	/// </summary>
	public uint uniqueID;
	public FinalAttackNote finalAttackNoteType;
	private UnityAction finalAttackStateUpdate;

	void Awake() {
		sprite = GetComponent<Image> ();
		originalSprite = sprite.sprite;
		// Starts fully transparent so the note is not seen before Update places it.
		sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 0);
		//Final attack updater
		finalAttackStateUpdate = new UnityAction (UpdateNoteSprite);
		// Paired with StopListening in OnDestroy so the event stops calling a destroyed note.
		EventManager.StartListening ("FinalAttackUpdated", finalAttackStateUpdate);
	}

	void Start() {
		sprite.sprite = null; //try to save memory
		UpdateNoteSprite ();
	}

	void Update () {
		if (initialized) {
			// Position is 0 when the note time equals the clock and barLenght when it is
			// showDuration seconds ahead. E.g. with showDuration 1.5, a note 0.75 s away gives
			// 0.75 * 268 / 1.5 = 134. The y offset adds a sine wobble of at most 4 units.
			float px = (((noteTime - MusicSheet.clipTime) * MusicSheet.barLenght) / MusicSheet.current.showDuration);
			GetComponent<RectTransform> ().anchoredPosition = new Vector2(px, Mathf.Sin(px / 20) * 4);
			
			// Zones from right to left: hidden past barLenght + smoothTime, fading in over the
			// next 25 units, opaque from 0 to barLenght, fading out from -20 to -45, and destroyed
			// below that. E.g. px 280 gives alpha 1 - 12/25 = 0.52.
			if (px > MusicSheet.barLenght + MusicSheet.smoothTime) {
				sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 0);
			}else if (px < -20 - MusicSheet.smoothTime) {
				Destroy(gameObject);
			}else if (px > MusicSheet.barLenght) {
				sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1 - ((px - MusicSheet.barLenght) / MusicSheet.smoothTime));
			}else if (px < -20) {
				sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1 + ((px + 20) / MusicSheet.smoothTime));
			}else {
				// Once past the hit line the note turns yellow; the next line keeps that colour
				// and only forces full opacity.
				if(px < 0) {
					sprite.color = Color.yellow;
				}
				sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1);
			}

			// Takes the note nearest the clock, whether early or late; on a tie the note already
			// held stays.
			if (currentActiveNote == null || Mathf.Abs (currentActiveNote.noteTime - MusicSheet.clipTime) > Mathf.Abs (noteTime - MusicSheet.clipTime)) {
				currentActiveNote = this;
			}
		}
	}

	void UpdateNoteSprite() {
		if (FinalGUIManager.instance != null && FinalGUIManager.isActive) {
			// Indexed by the enum's numeric value, so the array needs an entry for each
			// FinalAttackNote value that SetUp can pick.
			if(sprite.sprite != upDownLeftRight_noteSprites[(int)finalAttackNoteType]) {
				sprite.sprite = upDownLeftRight_noteSprites[(int)finalAttackNoteType];
			}
		}else {
			if(sprite.sprite != originalSprite) {
				sprite.sprite = originalSprite;
			}
		}
	}

	void OnDestroy() {
		EventManager.StopListening ("FinalAttackUpdated", finalAttackStateUpdate);
	}

	public void SetUp(MusicNote note, uint id, bool isTutorialNote = false) {
		noteTime = note.time;
		uniqueID = id;

		// Random.Range with int arguments excludes the upper bound, so this picks one of positions
		// 0 to count - 1.
		finalAttackNoteType = (FinalAttackNote)UnityEngine.Random.Range (0, Enum.GetValues (typeof(FinalAttackNote)).Length);

		if (!isTutorialNote) {
			// Neighbours must be read first, because isComboEnd and CalculateRange use them.
			CalculateNearbieNotes ();
			if (isComboEnd ()) {
				// The last note, or one followed by a gap over 0.55 s, gets a dark red tint. Alpha
				// stays 0 until Update shows it.
				sprite.color = new Color (0.8f, 0, 0, 0);
			} else {
				sprite.color = new Color (1, 1, 1, 0);
			}

			CalculateRange ();
		} else {
			sprite.color = new Color (1, 1, 1, 0);
			// Tutorial notes are 0.5 s apart, so each gets a fixed 0.45 s window instead of a
			// range based on its neighbours.
			noteRange = MusicSheetTutorial.noteLen * 0.9f;
		}

		ready = true;
	}

	public void CalculateNearbieNotes() {
		if (uniqueID > 0) {
			previousNote = MusicSheet.song.notesArray[(int)uniqueID - 1];
		} else {
			previousNote = null;
		}
		
		thisNote = MusicSheet.song.notesArray[(int)uniqueID];
		
		if (uniqueID < MusicSheet.song.notesArray.Length - 1) {
			nextNote = MusicSheet.song.notesArray[(int)uniqueID + 1];
		} else {
			nextNote = null;
		}
	}

	public bool isComboEnd() {
		if (nextNote == null) {
			return true;
		}
		return nextNote.time - thisNote.time > 0.55f; //half lenght of a note
	}

	/// <summary>
	/// The window is half the gap to the nearer neighbour, capped at 0.7 s, then raised to the
	/// difficulty's floor. E.g. gaps of 0.4 s before and 2 s after give min(0.2, 0.7) = 0.2, which
	/// easy raises to 0.35.
	/// </summary>
	public void CalculateRange() {
		float prev = 0.7f;
		if (previousNote != null && (thisNote.time - previousNote.time) / 2 < prev) {
			prev = (thisNote.time - previousNote.time) / 2;
		}

		float next = 0.7f;
		if (nextNote != null && (nextNote.time - thisNote.time) / 2 < next) {
			next = (nextNote.time - thisNote.time) / 2;
		}
		noteRange = prev > next ? next : prev;

		switch (DifficultySettings.instance.difficulty) {
		case Difficulty.easy :
			if (noteRange < 0.35f) {
				noteRange = 0.35f;
			}
			break;
		case Difficulty.normal :
			if (noteRange < 0.28f) {
				noteRange = 0.28f;
			}
			break;
		case Difficulty.hard :
			if (noteRange < 0.22f) {
				noteRange = 0.22f;
			}
			break;
		}
	}

	/// <summary>
	/// Returns 0 outside noteTime ± noteRange. Inside, the value falls linearly from 1 at the early
	/// edge, through 0.5 exactly on time, to 0 at the late edge. E.g. noteTime 10, range 0.3 and
	/// songTime 9.85 give (10.3 - 9.85) / 0.6 = 0.75.
	/// </summary>
	public float GetNoteValueAtTime(float songTime) {
		if (songTime > noteTime + noteRange || songTime < noteTime - noteRange) {
			return 0;
		} else {
			float start = noteTime + noteRange - songTime; //if this is > noteRange = arrived soon, if < noteRange the player was early
			float maxScore = noteRange * 2;
			return start / maxScore;
		}
	}

	public float GetNoteScoreAtTime(float songTime) {
		float score = DifficultySettings.NoteValueToScoreMultiplier (GetNoteValueAtTime (songTime));
		//caps the score
		if (score > 1) {
			score = 1;
		} else if (score < 0) {
			score = 0;
		}

		return score;
	}

	public bool initialized {
		get {
			// noteTime and noteRange start at -1, so a note counts as initialized only after
			// SetUp. A note with a negative time never does.
			return ready && noteTime >= 0 && noteRange >= 0;
		}
	}

	private Image sprite;
	private Sprite originalSprite;
	private bool ready = false;

	//DATA
	public float noteTime = -1;
	public float noteRange = -1;
}
