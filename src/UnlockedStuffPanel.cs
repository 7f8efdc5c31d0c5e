/*
 * Coroutine that shows an unlock notice with text, icon and sound and plays the in animation. It
 * then waits frame by frame until any gamepad presses Accept, plays the out animation and hides.
 * Run it with StartCoroutine; it activates its own object first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UnlockedStuffPanel : MonoBehaviour {
	public Text unlockedText;
	public Image unlockedIcon;
	public AudioClip unlockedSTuffSound;
	
	public IEnumerator ShowUnlockedStuff(UnlockType unlockedType) {
		gameObject.SetActive (true);
		unlockedText.text = Language.StuffHasBeenUnlockedText (unlockedType);
		unlockedIcon.sprite = CTools.GetUnlockedIcon(unlockedType);
		CTools.soundEffects.PlayOneShot (unlockedSTuffSound);
		GetComponent<Animation> ().Play ("unlocked_stuff_panel_in");
		// Input is ignored until the in animation has finished.
		yield return new WaitForSeconds (GetComponent<Animation> () ["unlocked_stuff_panel_in"].length);
		bool confirm = false;
		while (!confirm) {
			if (VirtualGamepad.GetButtonFromAll(ControllerButton.Accept)) {
				confirm = true;
			} else {
				yield return new WaitForEndOfFrame();
			}
		}
		CTools.soundEffects.PlayOneShot (CTools.instance.clickButton);
		GetComponent<Animation> ().Play ("unlocked_stuff_panel_out");
		yield return new WaitForSeconds (GetComponent<Animation> () ["unlocked_stuff_panel_out"].length);
		gameObject.SetActive (false);
	}
}
