/*
 * On enable, shows the first gamepad's device icon and name. Non-keyboard devices also get a
 * 1-based controller number, so controllerID 0 gives " [1]".
 */
using UnityEngine;
using UnityEngine.UI;

public class MainGamepadIconManager : MonoBehaviour
{
    void OnEnable()
	{
		GetComponent<Image>().sprite = CTools.instance.gamepadIcons.GetGamepadIcon(GamepadsAPI.gamepads[0].gamepadType);

		if(GamepadsAPI.gamepads[0].gamepadType == GamepadType.Keyboard)
			transform.GetChild(0).GetComponent<Text>().text = GamepadsAPI.gamepads[0].gamepadName;
		else
			transform.GetChild(0).GetComponent<Text>().text = GamepadsAPI.gamepads[0].gamepadName + " [" + (GamepadsAPI.gamepads[0].controllerID+1) + "]";
	}
}
