/*
 * Saves game data when the object is enabled, disabled, or both, as the two flags set.
 */
using UnityEngine;

public class SaveOnEnableOrDisable : MonoBehaviour {

	public bool saveOnEnable = true;
	public bool saveOnDisable = false;
	
	void OnEnable() {
		if(saveOnEnable) {
			SavableData.SaveData ();
		}
	}
	
	void OnDisable() {
		if(saveOnDisable) {
			SavableData.SaveData ();
		}
	}
}
