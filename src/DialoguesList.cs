/*
 * Static catalogue of scripted dialogues, a small lobby set and a larger main set, plus random
 * pickers. A speaker is either a CharacterName or a negative int placeholder meaning any
 * character, with each distinct placeholder needing a different character. The Find methods either
 * pick blindly or filter through DialogueIsCompatibleWith, which compares the distinct speaker
 * count with the characters present and checks that every named speaker is among them.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialoguesList {
    /// <summary>
    /// Lobby set, read by FindRandomLobby and FindRandomLobbyDialogueCompatibleWith; each sentence
    /// string is later passed on as a localization key, and DialogueData keeps only the sentences,
    /// not the id argument.
    /// </summary>
    public static DialogueData[] lobbyDialogues = new DialogueData[]{
        new DialogueData("test", new DialogueData.Sentence[] {
            new DialogueData.Sentence("Ommioddio", CharacterName.LadyMetal),
            new DialogueData.Sentence("Che test inutile.", CharacterName.MichaelStoner)
        })
    };

    /// <summary>
    /// Main set. Entries mix named speakers and placeholders: "random_01" uses only -1, -2 and -3,
    /// so any three characters can play it, while "michael_01" needs both MichaelStoner and
    /// ThrashAustin present. A \n written in these literals is already a newline character.
    /// </summary>
    public static DialogueData[] dialogues = new DialogueData[]{
        new DialogueData("lady_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("Where I come from, metal is a lethal weapon", CharacterName.LadyMetal),
            new DialogueData.Sentence("Knowing how to master it means becoming a war machine.", CharacterName.LadyMetal),
            new DialogueData.Sentence("You don't scare me.", -1)
        }),
        new DialogueData("michael_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("Michael! Come on,\ncome to get your daily dose of Metal!", CharacterName.MichaelStoner),
            new DialogueData.Sentence("Steppen taught you well. But not well enough.", CharacterName.ThrashAustin)
        }),
        new DialogueData("random_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("Mhhh, I'm hungry.\nWe could take pizza for dinner.", -1),
            new DialogueData.Sentence("I already ate pizza yesterday", -2),
            new DialogueData.Sentence("Can someone borrow me 5 dollars?", -3)
        }),
        new DialogueData("lady_michael_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("You never defeated Nico,\nhow do you think you can defeat me?", CharacterName.LadyMetal),
            new DialogueData.Sentence("I'm here to show you how.", CharacterName.MichaelStoner)
        }),
        new DialogueData("thrash_michael_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("Have you been training again?", CharacterName.ThrashAustin),
            new DialogueData.Sentence("I'm always training.", CharacterName.MichaelStoner)
        }),
        new DialogueData("thrash_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("If violence is not the answer, you misunderstood the question.", CharacterName.ThrashAustin)
        }),
        new DialogueData("epic_vegard_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("I'm here to avenge my horse.", CharacterName.EpicNico),
            new DialogueData.Sentence("Well, you'll end up the same way..", CharacterName.VegardDoom),
            new DialogueData.Sentence("Let this fight decide for this.", CharacterName.EpicNico)
        }),
        new DialogueData("epic_steppen_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("Do you think yours are the clothes of a warrior?", CharacterName.EpicNico),
            new DialogueData.Sentence("I don't need heavy armor to win.", CharacterName.SteppenJoe),
            new DialogueData.Sentence("Soon you will regret your choice.", CharacterName.EpicNico)
        }),
        new DialogueData("epic_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("So the time to fight has come.", CharacterName.EpicNico),
            new DialogueData.Sentence("L'ets try to make it quick.", -1),
            new DialogueData.Sentence("I'm sorry, but it will be slow and painful as real metal is.", CharacterName.EpicNico)
        }),
        new DialogueData("steppen_vegard_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("I don't like unbalanced fights.", CharacterName.SteppenJoe),
            new DialogueData.Sentence("Are you asking me to take it easy?", CharacterName.VegardDoom),
            new DialogueData.Sentence("I'm warning you it's going to be tough for you.", CharacterName.SteppenJoe)
        }),
        new DialogueData("steppen_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("I never wanted it to end like this.", CharacterName.SteppenJoe),
            new DialogueData.Sentence("It's too late for an apology.", -1),
            new DialogueData.Sentence("I never wanted to apologize.", CharacterName.SteppenJoe)
        }),
        new DialogueData("vegard_michgael_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("I'll give you three beats of advantage.", CharacterName.VegardDoom),
            new DialogueData.Sentence("They didn't teach me to use advantages.", CharacterName.MichaelStoner),
            new DialogueData.Sentence("So you've chosen for the painful end.", CharacterName.VegardDoom)
        }),
        new DialogueData("vegard_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("Pain and sorrow are my energy.", CharacterName.VegardDoom),
            new DialogueData.Sentence("What are you trying to say?", -1),
            new DialogueData.Sentence("When you start calling for mercy, the game will have just begun.", CharacterName.VegardDoom)
        }),
        new DialogueData("vegard_rolling_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("Who taught you the art of metal?", CharacterName.VegardDoom),
            new DialogueData.Sentence("It grew up inside me.", CharacterName.RollingTon),
            new DialogueData.Sentence("That's a lie.", CharacterName.VegardDoom)
        }),
        new DialogueData("thrash_rolling_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("You can't know metal. You don't know it yet in your era.", CharacterName.ThrashAustin),
            new DialogueData.Sentence("So why are you afraid of me?", CharacterName.RollingTon),
            new DialogueData.Sentence("I'm just afraid of killing you too much.", CharacterName.ThrashAustin)
        }),
        new DialogueData("rolling_01", new DialogueData.Sentence[] {
            new DialogueData.Sentence("My tribe kicked me out. They consider me a sorcerer.", CharacterName.RollingTon),
            new DialogueData.Sentence("That's how metal works.", -1)
        })
    };

	/// <summary>
	/// Picks uniformly from every entry regardless of who is present; the int overload of
	/// Random.Range excludes its upper bound, so the index stays within 0..Length-1.
	/// </summary>
	public static DialogueData FindRandomDialogue() {

		return dialogues[Random.Range(0, dialogues.Length)];
	}

	/// <summary>
	/// Same blind pick, over the lobby set.
	/// </summary>
	public static DialogueData FindRandomLobby()
    {
		return lobbyDialogues[Random.Range(0, lobbyDialogues.Length)];
    }

	/// <summary>
	/// This wrapper and the lobby one differ only in which set they pass to the search.
	/// </summary>
	public static DialogueData FindRandomDialogueCompatibleWith(CharacterInterface[] characters)
	{
		return SearchRandomDialogueCompatibleWith(characters, dialogues);
	}

	public static DialogueData FindRandomLobbyDialogueCompatibleWith(CharacterInterface[] characters)
    {
		return SearchRandomDialogueCompatibleWith(characters, lobbyDialogues);
	}

	/// <summary>
	/// Collects every compatible entry and picks one uniformly; returns null when none fit, so
	/// callers must handle a missing dialogue.
	/// </summary>
	public static DialogueData SearchRandomDialogueCompatibleWith(CharacterInterface[] characters, DialogueData[] dialogues)
    {
		List<DialogueData> availableDialogues = new List<DialogueData>();

		for (int a = 0; a < dialogues.Length; a++)
		{
			if (DialogueIsCompatibleWith(dialogues[a], characters))
			{
				availableDialogues.Add(dialogues[a]);
			}
		}

		if (availableDialogues.Count == 0)
		{
			return null;
		}

		return availableDialogues[Random.Range(0, availableDialogues.Count)];
	}


	/// <summary>
	/// Two checks: the distinct speaker count may not exceed the number of characters, and every
	/// sentence must be a placeholder or name a speaker matching some character's selectedName.
	/// Example: "michael_01" against [MichaelStoner, LadyMetal] passes the count check with 2 of 2
	/// but fails on the ThrashAustin line, and "random_01" needs at least three characters of any
	/// kind.
	/// </summary>
	public static bool DialogueIsCompatibleWith(DialogueData dialogue, CharacterInterface[] characters) {

		if(CountDialogueNeededCharacters(dialogue) > characters.Length)
        {
			return false;
        }

		bool found = false;
		for (int a=0; a < dialogue.sentences.Length; a++) {
			// Reset for each sentence; one sentence without a match rejects the whole dialogue.
			found = false;
			for (int b=0; b < characters.Length; b++) {

				if (dialogue.sentences[a].characterIndex < 0 || dialogue.sentences[a].characterIndex == characters[b].selectedName) {
					found = true;
					break;
				}
			}
			if (!found) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Counts distinct speaker values the same way as DialogueData.countPeopleInvolved: speakers
	/// EpicNico, VegardDoom, EpicNico give 2, and placeholders -1 and -2 also give 2.
	/// </summary>
	public static int CountDialogueNeededCharacters(DialogueData dialogue) {
		List<int> peopleInvolved = new List<int>();

		for(int a=0; a < dialogue.sentences.Length; a++) {

			if(!peopleInvolved.Contains((int)dialogue.sentences[a].characterIndex)) {
				peopleInvolved.Add((int)dialogue.sentences[a].characterIndex);
			}
		}

		return peopleInvolved.Count;
	}
}
