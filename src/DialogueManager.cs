/*
 * Plays a dialogue as a coroutine: it binds each speaker to a character in the scene, then for
 * each sentence focuses the camera on that character, shows the line on DialogueCanvas and waits
 * for an Accept press. Camera focus, the skip flag and the current dialogue sit in static fields
 * shared by all instances. The component destroys itself at the end, and OnDestroy turns the focus
 * off and clears currentDialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DialogueManager : MonoBehaviour {
	public static DialogueManager currentDialogue = null;

	// CAMERA ZOOM
	public static float fov;
	public static Vector2 focusedPoint = Vector2.zero;
	public static bool cameraFocused = false;
	/// <summary>
	/// Set by TrySkipSentence on any Accept press; each sentence clears it before waiting.
	/// </summary>
	static bool isSkipping = false;

    private void Awake()
    {
		fov = CTools.mainCamera.fieldOfView;
	}

    public IEnumerator PlayDialogue(DialogueData dialogue) {
		StopFocusingCamera();

		currentDialogue = this;

		yield return new WaitForSeconds(1f);

		GameBorders.ShowBorders();

		yield return new WaitForSeconds(0.7f);

		// PEOPLE IN DIALOGUE

		// Mappo i character già presenti
		Dictionary<int, CharacterInterface> mappedCharacters = MapCharactersForDialogue(dialogue);

		// Play the dialogue
		for (int a=0; a < dialogue.sentences.Length; a++) {
			// Needs MapCharactersForDialogue to have bound every speaker; a speaker with no bound
			// character throws KeyNotFoundException.
			CharacterInterface speakingCharacter = mappedCharacters[(int)dialogue.sentences[a].characterIndex];

			// Animate speaking character

			yield return MakeCharacterTalk(speakingCharacter, dialogue.sentences[a].text_id.Replace("\\n", "\n").Replace("\\t", "\t"));
		}

		GameBorders.HideBorders();

		FocusCameraOn(Vector2.zero);

		Destroy(gameObject);
	}

	public CharacterInterface FindCharacterFromSpawnIndex(int spawnIndex)
    {
		// A negative spawn index picks a random character; otherwise the first one with a matching
		// characterSpawnIndex is returned, or null when none matches.
		if(spawnIndex < 0)
        {
			return CharacterInterface.characters[Random.Range(0, CharacterInterface.characters.Count)];
        }

		for(int a=0; a<CharacterInterface.characters.Count; a++)
        {
			if(CharacterInterface.characters[a].characterSpawnIndex == spawnIndex)
            {
				return CharacterInterface.characters[a];
            }
        }

		return null;
    }

	/// <summary>
	/// Binds each distinct speaker to a different character. Named speakers go first, each taking
	/// the first free character whose selectedName matches; then each negative placeholder takes a
	/// random free one. Example: speakers LadyMetal, -1, -2 with characters [LadyMetal,
	/// MichaelStoner, ThrashAustin] bind LadyMetal to index 0, then -1 and -2 to the other two in
	/// random order. Named speakers run first so a placeholder cannot take a character they need.
	/// </summary>
	public Dictionary<int, CharacterInterface> MapCharactersForDialogue(DialogueData dialogue)
    {
		Dictionary<int, CharacterInterface> localMappedCharacters = new Dictionary<int, CharacterInterface>();
		
		// trova i sentences non unknown e fa l'assignop
				
		List<int> choosableCharacterSpawn = new List<int>();

		for(int a=0; a< CharacterInterface.characters.Count; a++)
        {
			choosableCharacterSpawn.Add(a);
        }

		for (int a=0; a < dialogue.sentences.Length; a++) {
			if(dialogue.sentences[a].characterIndex >= 0 && !localMappedCharacters.ContainsKey((int)dialogue.sentences[a].characterIndex))
            {
				for(int b=0; b < choosableCharacterSpawn.Count; b++)
                {
					if(CharacterInterface.characters[choosableCharacterSpawn[b]].selectedName == dialogue.sentences[a].characterIndex)
                    {
						localMappedCharacters.Add((int)dialogue.sentences[a].characterIndex, CharacterInterface.characters[choosableCharacterSpawn[b]]);
						choosableCharacterSpawn.RemoveAt(b);
						break;
                    }
                }
			}
		}

		for (int a=0; a < dialogue.sentences.Length; a++) {
			if(dialogue.sentences[a].characterIndex < 0 && !localMappedCharacters.ContainsKey((int)dialogue.sentences[a].characterIndex))
            {
				int randomNumber = Random.Range(0, choosableCharacterSpawn.Count);
				localMappedCharacters.Add((int)dialogue.sentences[a].characterIndex, CharacterInterface.characters[choosableCharacterSpawn[randomNumber]]);
				choosableCharacterSpawn.RemoveAt(randomNumber);
			}
		}

		return localMappedCharacters;
    }

	private void Update()
    {
        if (VirtualGamepad.GetButtonDownFromAll(ControllerButton.Accept))
        {
			TrySkipSentence();
		}
    }

	private void OnDestroy()
	{
		StopFocusingCamera();

		currentDialogue = null;
	}

	IEnumerator MakeCharacterTalk(CharacterInterface character, string sentence) {
		

		FocusCameraOn(new Vector2(character.transform.position.x, character.transform.position.y + 0.6f));

		DialogueCanvas.instance.FadeSentence(character.skins[PlayerSelecter.configurations[character.characterID].selectedColor].dialogueFace, sentence, character.characterName);

		isSkipping = false;

		// The flag was cleared before this wait, so a press during the half second still counts
		// and ends the wait below at once; the wait only sets a minimum display time.
		yield return new WaitForSeconds(0.5f);

		yield return WaitForSkipSentence();

		DialogueCanvas.instance.HideAll();

		yield return new WaitForSeconds(0.2f);
	}

	IEnumerator MakeCharacterTalkOLD(CharacterInterface character, string sentence) {
		float posX = character.transform.position.x;
		float posY = character.transform.position.y - 1f;

		FocusCameraOn(new Vector2(posX, character.transform.position.y + 0.6f));

		Dialogue dialoguePanel = Instantiate(CTools.instance.dialoguePanel.GetComponent<Dialogue>(), new Vector3(posX, posY, 0), Quaternion.identity);

		dialoguePanel.SetText("");
		dialoguePanel.SetName(character.characterName);
		dialoguePanel.SetIcon(character.skins[PlayerSelecter.configurations[character.characterID].selectedColor].dialogueFace);

		isSkipping = false;

		// Typewriter effect: one more letter every 0.05 s; once skipping, each step jumps 11
		// letters, so a skip at letter 5 of 30 shows 16 and 27 letters, then the whole line.
		for (int letter = 0; letter < sentence.Length; letter++) {
			dialoguePanel.SetText(sentence.Substring(0, letter));
			yield return new WaitForSeconds(0.05f);
			if (isSkipping) {
				letter += 10;
			}
		}
		dialoguePanel.SetText(sentence);

		// Clears the press that sped up the typing so it does not also dismiss the finished line.
		isSkipping = false;

		yield return WaitForSkipSentence();

		Destroy(dialoguePanel.gameObject);

		yield return new WaitForSeconds(0.2f);
	}

	public static void TrySkipSentence() {
		isSkipping = true;
	}

	IEnumerator WaitForSkipSentence()
    {
		// Polls once per physics step until an Accept press sets the flag.
		while (!isSkipping)
			yield return new WaitForFixedUpdate();
    }

	/// <summary>
	/// Only stores the target point, field of view and focus flag in static fields; nothing here
	/// moves the camera.
	/// </summary>
	public static void FocusCameraOn(Vector2 position, float fieldOfView=2.5f)
    {
		focusedPoint = position;
		fov = fieldOfView;
		cameraFocused = true;
    }

	public static void StopFocusingCamera()
    {
		cameraFocused = false;
    }
}
