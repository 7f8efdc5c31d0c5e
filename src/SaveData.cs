/*
 * Keeps all saved game state in one lazily loaded static instance and writes it as a binary file
 * under the persistent data folder. GetData loads on first use. LoadData reads the file through a
 * binder that accepts only listed types and falls back to fresh data when the file does not exist
 * or cannot be read. It then applies the saved layout, volume and language and writes the file
 * back. Unlock changes save at once, while settings and story edits reach disk on the next save.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Steamworks;

[Serializable]
public class SavableData
{
	/// <summary>
	/// Null until the first GetData or LoadData call.
	/// </summary>
	static SavableData savedData = null;

    static string outputFile = "irfam_data.csd";

	static string gamedataFilename
	{
		get
		{
			return outputFile;
		}
	}

	public static string persistentPath
    {
        get
        {
            // Reading this path creates the saves folder if it does not exist yet.
            string path = Path.Combine(Application.persistentDataPath, "saves");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }

	public ulong ID
	{
		get
		{
			return (ulong)SteamUser.GetSteamID();
		}
	}

	public static string onlineUsername
	{
		get
		{
			return SteamFriends.GetPersonaName();
		}
	}
	

	GameSettings settings = new GameSettings();
	PlayStatistics playStatistics = new PlayStatistics();
	StoryProgresses[] storiesData = new StoryProgresses[0];

	UnlockedObject[] unlockedStuff = new UnlockedObject[0];

	public SavableData()
	{
		settings = new GameSettings();
		storiesData = new StoryProgresses[0];
	}

	public StoryProgresses GetStoryProgressesFor(CharacterName characterStory)
	{
		// Searches linearly by character and appends an absent entry by copying into an array one
		// longer. That new array is dropped when a match is found.
		StoryProgresses[] newstory = new StoryProgresses[storiesData.Length+1];
		for(int i = 0; i < storiesData.Length; i++)
		{
			if(storiesData[i].characterStory == characterStory)
				return storiesData[i];
			newstory[i] = storiesData[i];
		}
		newstory[newstory.Length-1] = new StoryProgresses(characterStory);
		storiesData = newstory;
		return storiesData[storiesData.Length-1];
	}

	public void UnlockStuff(string stuff_to_unlock)
	{
		// Duplicate IDs are ignored, so each ID appears once and a repeat causes no save.
		if(IsUnlocked(stuff_to_unlock))
			return;

		UnlockedObject[] newunlock = new UnlockedObject[unlockedStuff.Length+1];
		for(int i = 0; i < unlockedStuff.Length; i++)
		{
			newunlock[i] = unlockedStuff[i];
		}
		newunlock[newunlock.Length-1] = new UnlockedObject(stuff_to_unlock);
		unlockedStuff = newunlock;

		SaveData();
	}
	public bool IsUnlocked(string stuff)
	{
		for(int i = 0; i < unlockedStuff.Length; i++)
		{
			// String == compares ordinally and case-sensitively.
			if(unlockedStuff[i].GetUnlockedID() == stuff)
				return true;
		}
		return false;
	}

	public void RedeemAll()
	{
		for(int i = 0; i < unlockedStuff.Length; i++)
		{
			if(!unlockedStuff[i].IsRedeemed())
				unlockedStuff[i].Redeem();
		}
		SaveData();
	}

	public UnlockedObject[] GetUnlockedStuff()
	{
		// Returns the stored array itself, so changes to its elements change the save data.
		return unlockedStuff;
	}

	public static SavableData GetData()
	{
		if(savedData == null)
		{
			LoadData();
		}
		return savedData;
	}

	public static void ClearData()
	{
		savedData = new SavableData();
		SaveData();
	}

	public static GameSettings GetSettings()
	{
		return GetData().settings;
	}

	public static PlayStatistics GetStatistics()
	{
		return GetData().playStatistics;
	}

	public static void SaveData()
	{
		CTools.ShowSaveText();
		string fullPath = Path.Combine(persistentPath, gamedataFilename);

		BinaryFormatter bf = new BinaryFormatter();

		// FileMode.Create truncates any existing file, so each save fully replaces the previous
		// one.
		using (FileStream file = File.Open(fullPath, FileMode.Create))
		{
			bf.Serialize(file, SavableData.savedData);

			file.Close();
		}
	}

	public static void LoadData()
	{

		// Writes the current data out before reloading it from the file.
		if(savedData != null)
			SaveData();

		string fullPath = Path.Combine(persistentPath, gamedataFilename);

		BinaryFormatter bf = new BinaryFormatter();
		bf.Binder = new SaveTypesBinder();

		if(File.Exists(fullPath))
		{
			using (FileStream file = File.Open(fullPath, FileMode.Open))
			{
				// Any deserialization failure, including a type rejected by SaveTypesBinder, ends
				// up as fresh data with an error logged.
				try
				{
					SavableData.savedData = (SavableData)bf.Deserialize(file);
				}
				catch(Exception)
				{
					SavableData.savedData = null;
				}
			}
			if(SavableData.savedData == null)
			{
				Debug.LogError(Language.invalidLocalFileError());
				SavableData.savedData = new SavableData();
			}
		}
		else
		{
			Debug.Log("New game created!");
			SavableData.savedData = new SavableData();
		}
		GetSettings().SetLayout(GetSettings().keyboardLayout);
		
		AudioListener.volume = savedData.settings.globalVolume;

		Language.currentlanguage = GetSettings().language;
		

		// Covers saves whose playStatistics deserialized as null.
		if(GetData().playStatistics == null)
		{
			GetData().playStatistics = new PlayStatistics();
		}

		// Saves right away, so a new or replaced file exists after every load.
		SaveData();
	}

	public static string FixStringAsFilename(string str)
	{
		// Removes these characters, then one trailing dot: "a/b." gives "ab", while "ab.." keeps
		// "ab.".
		string[] badCharacters = new string[]{"/", "\\", "\n", "\t", "*", "|", "\"", "<", ">"};

		foreach(string s in badCharacters)
			str = str.Replace(s, string.Empty);

		if(str.EndsWith("."))
			str = str.Remove(str.Length -1);

		return str;
	}
}


/// <summary>
/// Lets a loaded save name only the types a save holds, so a replaced file cannot make others.
/// </summary>
class SaveTypesBinder : SerializationBinder
{
	static readonly Type[] saveTypes = { typeof(SavableData), typeof(GameSettings), typeof(PlayStatistics), typeof(StoryProgresses),
		typeof(UnlockedObject), typeof(languages), typeof(KeyboardLayout), typeof(CharacterName) };

	public override Type BindToType(string assemblyName, string typeName)
	{
		// Matches on the full type name only and ignores the assembly name; any unlisted name
		// throws.
		foreach(Type t in saveTypes)
			if(t.FullName == typeName)
				return t;
		throw new SerializationException("Not a save type: " + typeName);
	}
}

[System.Serializable]
public class UnlockedObject
{
	//the ID of what has been unlocked.
	string unlockedID;
	
	bool redeemed = false;
	/// <summary>
	/// Local time of the unlock. redeemed stays false until Redeem or RedeemAll sets it.
	/// </summary>
	DateTime unlockedTime = DateTime.Now;

	public UnlockedObject(string unlockedID)
	{
		this.unlockedID = unlockedID;
		redeemed = false;
		unlockedTime = System.DateTime.Now;
	}

	public string GetUnlockedID()
	{
		return unlockedID;
	}

	public bool IsRedeemed()
	{
		return redeemed;
	}

	public void Redeem()
	{
		redeemed = true;
	}
}
[System.Serializable]
public class PlayStatistics
{
	public int beerDrunk;
	public int concertEasyWon;
	public int concertNormalWon;
	public int concertHardWon;
	public PlayStatistics()
	{
	}
}
