/*
 * Draws a fire sprite on a character once its damage reaches 25, growing it and raising its
 * opacity as damage approaches 100. Each physics step reads damage from the parent's
 * CharacterInterface and applies the colour and size from the two static helpers.
 */
using UnityEngine;

public class CharacterFire : MonoBehaviour
{
	private SpriteRenderer fireSpriteNew;

	private CharacterInterface character;

	private static int minDamageForFireNew = 25;

	private static float fireNewSizeMuliplier = 10f;

	private void Awake()
	{
		fireSpriteNew = base.transform.GetChild(0).GetComponent<SpriteRenderer>();
		fireSpriteNew.enabled = true;
		character = base.transform.parent.GetComponent<CharacterInterface>();
	}

	private void FixedUpdate()
	{
		float characterDamage = character.characterDamage;
		if (characterDamage < minDamageForFireNew)
		{
			if (fireSpriteNew.color != Color.clear)
			{
				fireSpriteNew.color = Color.clear;
			}
		}
		else
		{
			fireSpriteNew.color = CalculateFireColor(characterDamage);
			fireSpriteNew.transform.localScale = CalculateFireSize(characterDamage) * fireNewSizeMuliplier;
		}
	}

	public static Vector2 CalculateFireSize(float characterDamage)
	{
		// Maps damage 25..100 onto 0..1 and truncates to tenths, so the fire grows in steps;
		// damage 62.5 gives 0.5 and a size of 0.525 before the tenfold multiplier.
		float fireLevel = (characterDamage - minDamageForFireNew) / (100 - minDamageForFireNew);
		fireLevel = (int)(fireLevel * 10f) / 10f;
		return Vector2.Lerp(new Vector2(0.35f, 0.35f), new Vector2(0.7f, 0.7f), fireLevel);
	}

	public static Color CalculateFireColor(float characterDamage)
	{
		if (characterDamage < minDamageForFireNew)
		{
			return Color.clear;
		}
		float fireLevel = (characterDamage - minDamageForFireNew) / (100 - minDamageForFireNew);
		fireLevel = (int)(fireLevel * 10f) / 10f;
		return Color.Lerp(new Color(1f, 1f, 1f, 0.5f), new Color(1f, 1f, 1f, 0.92f), fireLevel);
	}
}
