/*
 * Serializable time span within a song, set in the inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class MusicRefrain {
	[Range(0, 700)]
	public float time;
	[Range(0, 120)]
	public float duration = 20;
}
