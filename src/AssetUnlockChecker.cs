/*
 * Answers whether a map, character or music track may be used. Anything not explicitly gated
 * counts as unlocked; the rest is checked in the saved data by a string key.
 */
using UnityEngine;

public class AssetUnlockChecker : MonoBehaviour
{
	public static bool IsMapUnlocked(string mapName)
	{
		switch (mapName)
		{
		// Only these four map names are checked, and each map name is its own unlock key.
		case "Arena_2":
			return SavableData.GetData().IsUnlocked("Arena_2");
		case "Arena_8":
			return SavableData.GetData().IsUnlocked("Arena_8");
		case "Arena_9":
			return SavableData.GetData().IsUnlocked("Arena_9");
		case "Arena_10":
			return SavableData.GetData().IsUnlocked("Arena_10");
		default:
			return true;
		}
	}

	public static bool IsCharacterUnlocked(CharacterName characterName)
	{
		switch (characterName)
		{
		// The name returned by Language.GetCharacterName is the unlock key, so changing that name
		// changes which saved entry is read.
		case CharacterName.RollingTon:
			return SavableData.GetData().IsUnlocked(Language.GetCharacterName(characterName));
		case CharacterName.AlexFolk:
			return SavableData.GetData().IsUnlocked(Language.GetCharacterName(characterName));
		case CharacterName.TylerCoats:
			return SavableData.GetData().IsUnlocked(Language.GetCharacterName(characterName));
		case CharacterName.AliceBelmont:
			return SavableData.GetData().IsUnlocked(Language.GetCharacterName(characterName));
		default:
			return true;
		}
	}

	public static bool IsMusicUnlocked(GameMusic music)
	{
		if (!music.mustBeUnlocked)
		{
			return true;
		}
		return SavableData.GetData().IsUnlocked(music.name);
	}
}
