/*
 * Holds one character skin's sprites for portrait, dialogue face and each pose; the shocked
 * getters fall back to shared defaults on CTools.instance and store them in the field, so later
 * calls return directly.
 */
using UnityEngine;

[System.Serializable]
public class CharacterSkin {
	public Sprite art;

	public Sprite dialogueFace;

	public Sprite hand_shocked;
	public Sprite body_shocked;

	public Sprite hand;
	public Sprite[] idle;
	public Sprite[] walking;
	public Sprite jumping;
	public Sprite preMosh;
	public Sprite mosh;
	public Sprite lying;
	public Sprite kneel;
	public Sprite hitted_from_up;
	public Sprite hitted_from_down;
	public Sprite[] thrown;

	public Sprite GetShockedBody()
    {
		if(body_shocked == null)
        {
			body_shocked = CTools.instance.body_shocked_standard;
		}
		return body_shocked;
    }

	public Sprite GetShockedHand()
	{
		if (hand_shocked == null)
		{
			hand_shocked = CTools.instance.hand_shocked_standard;
		}
		return hand_shocked;
	}
}
