/*
 * Runs the pre-match settings panel, whose stage, music, AI and difficulty selectors edit the
 * static configuration while a monitor describes the current choice. Each change method first
 * checks that the panel is active, then updates the shared value with wraparound and calls its
 * Update...Text method. That method refreshes the label and the monitor. StartMatch rejects locked
 * content, then runs a coroutine that clears story state, fades the music and passes the chosen
 * map to CanvasMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MatchSettings : MonoBehaviour
{
	/// <summary>
	/// Time.time until which selector changes and match start are ignored; LockMatchMenuFor sets
	/// it.
	/// </summary>
	private static float lockMatchMenuUntil = 0;
	ConcertMonitor monitor;

	/// <summary>
	/// Set when the start coroutine begins, so repeated start requests are ignored.
	/// </summary>
	bool loadingMatch = false;

	void Awake()
	{
		monitor = FindObjectOfType<ConcertMonitor>();
	}

	void OnEnable()
	{
		UpdateDifficultyText();
		UpdateMusicText();
		UpdateStageText();
	}

	void UpdateDifficultyText()
	{
		if(DifficultySettings.instance != null)
		{	
			// Counts AI entries in PlayerSelecter's configurations, not configuration.AIs. The
			// difficulty selector therefore appears only once a player slot is an AI.
			if(AICount() > 0)
			{
				transform.GetChild(0).Find("Difficulty_slct").gameObject.SetActive(true);
				transform.GetChild(0).Find("Difficulty_slct/Text").GetComponent<Text>().text = Language.DifficultyName(DifficultySettings.instance.difficulty);
			}
			else
			{
				transform.GetChild(0).Find("Difficulty_slct").gameObject.SetActive(false);
			}
		}
		DisplayDifficultyInfo();
	}

	void UpdateStageText()
	{
		// A map ID of -1 stands for a random stage and skips the unlock check. A locked map shows
		// a red "???" and returns early, so the monitor keeps the locked notice instead of the map
		// info.
		if(configuration.mapID >= 0 && !AssetUnlockChecker.IsMapUnlocked(CTools.instance.maps[configuration.mapID]))
		{
			transform.GetChild(0).Find("Stage_slct/Text").GetComponent<Text>().color = new Color(1, 0.2f, 0.2f, 1);
			transform.GetChild(0).Find("Stage_slct/Text").GetComponent<Text>().text = "???";
			monitor.WriteCommand(Language.GetText("select_stage"), Language.Locked());
			return;
		}

		string stageName = Language.randomStage();
		if(configuration.mapID >= 0)
		{
			stageName = Language.GetText(CTools.instance.maps[configuration.mapID]);
			transform.GetChild(0).Find("Stage_slct/Text").GetComponent<Text>().color = Color.white;
		}
		else
			transform.GetChild(0).Find("Stage_slct/Text").GetComponent<Text>().color = new Color(1, 1, 0.8f, 1);
			
		transform.GetChild(0).Find("Stage_slct/Text").GetComponent<Text>().text = stageName;
		
		DisplayMapInfo();
	}

	void UpdateMusicText()
	{
		if(configuration.musicID >= 0 && !AssetUnlockChecker.IsMusicUnlocked(CTools.instance.musics[configuration.musicID]))
		{
			transform.GetChild(0).Find("Music_slct/Text").GetComponent<Text>().color = new Color(1, 0.2f, 0.2f, 1);
			transform.GetChild(0).Find("Music_slct/Text").GetComponent<Text>().text = "???";
			monitor.WriteCommand(Language.GetText("select_track"), Language.Locked());
			return;
		}

		string musicName = Language.randomMusic();
		if(configuration.musicID >= 0)
		{
			musicName = CTools.instance.musics[configuration.musicID].name;
			transform.GetChild(0).Find("Music_slct/Text").GetComponent<Text>().color = Color.white;
			// Previews the chosen track from its first refrain at volume 0.7. Choosing random
			// leaves the current music playing as it is.
			CanvasMenu.musicManager.PlayAt(CTools.instance.musics[configuration.musicID].track, CTools.instance.musics[configuration.musicID].refrains[0].time);
			CanvasMenu.musicManager.ForceVolume(0.7f);
		}
		else
			transform.GetChild(0).Find("Music_slct/Text").GetComponent<Text>().color = new Color(1, 1, 0.8f, 1);

		transform.GetChild(0).Find("Music_slct/Text").GetComponent<Text>().text = musicName;
		
		DisplayTrackInfo();
	}

	void UpdateAIText()
	{
		// With at most one joined player, zero AIs is not allowed, so the count is raised to 1.
		if(CanvasMenu.CountJoined() <= 1 && configuration.AIs == 0)
		{
			configuration.AIs = 1;
		}

		string AIText = Language.noAI();
		if(configuration.AIs > 0)
		{
			AIText = configuration.AIs + " AI";
			transform.GetChild(0).Find("Ai_slct/Text").GetComponent<Text>().color = Color.white;
		}
		else
			transform.GetChild(0).Find("Ai_slct/Text").GetComponent<Text>().color = new Color(1, 1, 0.8f, 1);

		transform.GetChild(0).Find("Ai_slct/Text").GetComponent<Text>().text = AIText;
		// Hidden once four players have joined, since no slot is free.
		transform.GetChild(0).Find("Ai_slct").gameObject.SetActive(CanvasMenu.CountJoined() < 4);
	}

	public static void LockMatchMenuFor(float sec)
	{
		lockMatchMenuUntil = Time.time + sec;
	}

	public void ChangeMusicLeft()
	{
		if(!IsOnMatchSettings() || Time.time < lockMatchMenuUntil)
			return;
		// IDs cycle through -1 (random) and 0..Length-1. With 3 tracks, left from 0 gives -1, then
		// 2.
		configuration.musicID--;
		if(configuration.musicID < -1)
			configuration.musicID = CTools.instance.musics.Length -1;
		UpdateMusicText();
	}

	public void ChangeMusicRight()
	{
		if(!IsOnMatchSettings() || Time.time < lockMatchMenuUntil)
			return;
		
		// Right wraps the other way: with 3 tracks, 2 gives -1, then 0.
		configuration.musicID++;
		if(configuration.musicID >= CTools.instance.musics.Length)
			configuration.musicID = -1;
		UpdateMusicText();
	}

	public static int AICount()
	{
		int count = 0;
		for(int i = 0; i < PlayerSelecter.configurations.Length; i++)
		{
			if(PlayerSelecter.configurations[i] != null)
			{
				if(PlayerSelecter.configurations[i].isAI)
					count++;
			}
		}
		return count;
	}

	public void AddAI()
	{
		if(!IsOnMatchSettings())
			return;

		configuration.AIs++;
		// AIs are capped at the free slots, 4 minus the joined players, and wrap to the minimum.
		// With 2 joined, 2 AIs becomes 3 and wraps to 0. With 1 joined the minimum is 1, so 3
		// wraps to 1.
		if(configuration.AIs > 4 - CanvasMenu.CountJoined())
			configuration.AIs = CanvasMenu.CountJoined() == 1? 1 : 0;
		UpdateAIText();
	}

	public void RemoveAI()
	{
		if(!IsOnMatchSettings())
			return;

		configuration.AIs--;

		// Going below the minimum wraps to the maximum. With 2 joined, 0 becomes -1 and then 2.
		// With 1 joined, 1 becomes 0 and then 3.
		if(configuration.AIs < 0 || (CanvasMenu.CountJoined() == 1 && configuration.AIs == 0))
			configuration.AIs = 4 - CanvasMenu.CountJoined();
		UpdateAIText();
	}

	public void ChangeStageLeft()
	{
		if(!IsOnMatchSettings() || Time.time < lockMatchMenuUntil)
			return;
		configuration.mapID--;
		if(configuration.mapID < -1)
			configuration.mapID = CTools.instance.maps.Length -1;
		UpdateStageText();
	}

	public void ChangeStageRight()
	{
		if(!IsOnMatchSettings() || Time.time < lockMatchMenuUntil)
			return;
		configuration.mapID++;
		if(configuration.mapID >= CTools.instance.maps.Length)
			configuration.mapID = -1;
		UpdateStageText();
	}

	public void ChangeDifficultyLeft()
	{
		if(!IsOnMatchSettings() || Time.time < lockMatchMenuUntil)
			return;
		DifficultySettings.instance.difficulty -= 1;

		// Wraps by the enum's value count, which assumes the values run 0..count-1. Left from 0
		// goes to the last value.
		if((int)DifficultySettings.instance.difficulty < 0)
			DifficultySettings.instance.difficulty = (Difficulty)(System.Enum.GetValues(typeof(Difficulty)).Length-1);
		UpdateDifficultyText();
	}

	public void ChangeDifficultyRight()
	{
		if(!IsOnMatchSettings() || Time.time < lockMatchMenuUntil)
			return;
		DifficultySettings.instance.difficulty += 1;
		// Right past the last value restarts at Difficulty.easy.
		if((int)DifficultySettings.instance.difficulty >= System.Enum.GetValues(typeof(Difficulty)).Length)
			DifficultySettings.instance.difficulty = Difficulty.easy;
		UpdateDifficultyText();
	}

	public bool HasSelectedOnlyUnlockedStuff()
	{
		// Random choices (-1) always pass; only a specific locked track or map fails.
		if(configuration.musicID >= 0 && !AssetUnlockChecker.IsMusicUnlocked(CTools.instance.musics[configuration.musicID]))
		{
			return false;
		}

		if(configuration.mapID >= 0 && !AssetUnlockChecker.IsMapUnlocked(CTools.instance.maps[configuration.mapID]))
		{
			return false;
		}

		return true;
	}


	public void StartMatch()
	{
		// Blocked while CanvasMenu is switching, while a match is already loading, or until the
		// lock time has passed. The <= here also blocks at the exact lock time.
		if(CanvasMenu.IsSwitching() || loadingMatch || Time.time <= lockMatchMenuUntil)
			return;

		if(!HasSelectedOnlyUnlockedStuff())
		{
			CTools.soundEffects.PlayOneShot(CTools.instance.backButton);
			return;
		}

		// The coroutine runs on CTools.instance, so disabling this panel does not stop it.
		CTools.instance.StartCoroutine(StartMatchCR());
	}

	public void DisplayTrackInfo()
	{
		// Clamps an ID below -1 to the last track before indexing.
		if(configuration.musicID < -1)
			configuration.musicID = CTools.instance.musics.Length-1;

		if(monitor)
		{
			string text = "";

				if(configuration.musicID >= 0)
				{
					text+="\n";
					float duration = CTools.instance.musics[configuration.musicID].track.length;

					text += Language.Duration() + ":\n-" + GetTrackLenghtToWords(duration);
					text+="\n\n";
					text+=Language.Execution() + ":\n-" + Language.DifficultyName(CTools.instance.musics[configuration.musicID].trackDifficulty);
					monitor.WriteCommand(Language.GetText("select_track"), text);
				}
				else
				{
					monitor.WriteCommand(Language.GetText("select_track"), "\n" + Language.randomMusic());
				}
		}
	}

	public string GetTrackLenghtToWords(float lenght)
	{
		// Buckets the track length in seconds: 250 is over 200 but not over 300, so it counts as
		// Medium.
		if(lenght > 300)
			return Language.Long().ToUpper();
		if(lenght > 200)
			return Language.Medium().ToUpper();
		
		return Language.Short().ToUpper();
	}

	public void DisplayMapInfo()
	{
		if(monitor)
		{
			if(configuration.mapID >= 0)
			{
				monitor.WriteCommand(Language.GetText("select_stage"), "");
			}
			else
			{
				monitor.WriteCommand(Language.GetText("select_stage"), "\n" + Language.randomStage());
			}
		}
	}

	public void DisplayDifficultyInfo()
	{
		if(monitor)
		{
			monitor.WriteCommand(Language.GetText("select_difficulty"), "\n" + Language.GetText("difficulty_desc"));
		}
	}

	public void DisplayReady()
	{
		if(monitor)
		{
			if(HasSelectedOnlyUnlockedStuff())
			{
				monitor.WriteCommand(Language.Ready(), "");
			}
			else
			{	
				monitor.WriteCommand(Language.Error(), "\n" + Language.CantPlayLockedSTuff());
			}
		}
	}

	IEnumerator StartMatchCR()
	{
		loadingMatch = true;

		monitor.StartLoading(20);
		CanvasMenu.SetSwitching(true);

		// Clearing the story fields makes IsAdventure false for the match being started.
		storyCharacter = CharacterName.Unknown;
		storyDialogue = null;

		CanvasMenu.instance.enabled = false;
		VanManager van = FindObjectOfType<VanManager>();
		StartCoroutine(van.StartVan());

		// A random stage (-1) is resolved here to an unlocked map chosen by CTools.
		string mapName = "";
		if(configuration.mapID >= 0)
			mapName = CTools.instance.maps[configuration.mapID];
		else
			mapName = CTools.instance.maps[CTools.GetRandomUnlockedStageID()];

		monitor.StopLoading();

		// Fades the menu music to silence over 0.5 s and waits that long before the battle starts.
		CanvasMenu.musicManager.FadeTo(null, 0.5f);
		yield return new WaitForSeconds(0.5f);

		CanvasMenu.instance.StartBattle(mapName);
		CanvasMenu.SetSwitching(false);
	}

	public bool IsOnMatchSettings()
	{
		// activeSelf is this object's own flag, so a hidden panel ignores input callbacks.
		return gameObject.activeSelf;
	}

	//keep in mind that static variables do transition from scenes without being erased.
	//avoid using them as much as you can

	public static MatchConfiguration configuration = new MatchConfiguration(-1, -1);
	/// <summary>
	/// Unknown means there is no story character, which IsAdventure reads as a non-story match.
	/// </summary>
	public static CharacterName storyCharacter = CharacterName.Unknown;
	public static int storyDifficulty = 25;

	public static DialogueData storyDialogue = null;

	public static bool IsAdventure()
	{
		return !(storyCharacter == CharacterName.Unknown);
	}

}
