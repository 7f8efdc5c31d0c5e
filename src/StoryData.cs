/*
 * Describes one character's story: its battles, the unlocks it grants and what unlocks the story
 * itself. Saved progress is read to find the next reward.
 */
using UnityEngine;
using System;

[Serializable]
public class StoryData{
	public CharacterName character;
	public int character_guitar;
	public BattleData[] battles;
	public string didascalia_id;
	public string[] unlocks;
	public string unlockedBy = "";
	
	public bool isLast(BattleData battle) {
		// Compares by reference with the final battle entry.
		return battle == battles [battles.Length - 1];
	}
	
	public string GetNextUnlock() {
		// The index is the number of finished stories, plus one when every battle of the current
		// run is done. E.g. 1 finished story with 3 of 3 battles done gives unlocks[2]. Past the
		// end of the list the result is null.
		int progress = SavableData.GetData ().GetStoryProgressesFor (character).num_completed;
		if (SavableData.GetData ().GetStoryProgressesFor (character).missionDone == battles.Length) {
			progress++;
		}
		
		if (unlocks.Length > progress) {
			return unlocks [progress];
		}
		return null;
	}
	
	public UnlockType GetNextUnlockType() {
		return CTools.GetUnlockedType (GetNextUnlock ());
	}
	
	public string GetNextUnlockText() {
		UnlockType unlockedType = GetNextUnlockType ();
		if (unlockedType != UnlockType.None) {
			return Language.UnlocksText (unlockedType);
		}
		return "";
	}

	public bool IsUnlocked() {
		// An empty unlockedBy means the story is open from the start.
		if(unlockedBy.Length == 0) {
			return true;
		}
		return SavableData.GetData().IsUnlocked(unlockedBy);
	}
}

[Serializable]
public class BattleData {
	public CharacterName opponent;
	public int opponent_guitar;
	[Range(0, 100)]
	public int opponentSkill = 20;
	public int map_id;
	public int music_id;
	public DialogueData dialogue;
}

[Serializable]
public class StoryProgresses {
	public CharacterName characterStory;
	public int missionDone; //number of battles done in the current character story
	public int num_completed; //number of full stories completed

	public StoryProgresses(CharacterName character) {
		characterStory = character;
		missionDone = 0;
		num_completed = 0;
	}
}
