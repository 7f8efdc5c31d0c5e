/*
 * Serializable dialogue held as an ordered list of sentences, each a text key plus a speaker; the
 * speaker methods report how many distinct speakers the dialogue needs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DialogueData {

	public Sentence[] sentences;

	public DialogueData(string id, Sentence[] sentences) {
		this.sentences = sentences;
	}

	/// <summary>
	/// Distinct speaker values in first-appearance order: speakers A, B, A give [A, B]. Negative
	/// placeholders -1 and -2 count as two people.
	/// </summary>
	public int[] getPeopleInvolved() {
		List<int> peopleInvolved = new List<int>();

		for(int a=0; a < sentences.Length; a++) {

			if(!peopleInvolved.Contains((int)sentences[a].characterIndex)) {
				peopleInvolved.Add((int)sentences[a].characterIndex);
            }
		}

		return peopleInvolved.ToArray();
	}

	public int countPeopleInvolved() {
		return getPeopleInvolved().Length;
    }

	[System.Serializable]
	public class Sentence {
		public string text_id;
		public CharacterName characterIndex = CharacterName.Unknown;

		public Sentence(string text_id, CharacterName character) {
			this.text_id = text_id;
			characterIndex = character;
		}

		/// <summary>
		/// Casts any int to the enum, so negative placeholder speakers can be stored.
		/// </summary>
		public Sentence(string text_id, int character) {
			this.text_id = text_id;
			characterIndex = (CharacterName)character;
		}
	}
}
