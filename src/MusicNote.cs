/*
 * Serializable pair of a song time in seconds and a note kind.
 */
using UnityEngine;
using System;

[Serializable]
public class MusicNote {

	public float time;
	public NoteType noteTime;

	public MusicNote(float _time, NoteType _noteType) {
		time = _time;
		noteTime = _noteType;
	}
}
