/*
 * Maps an input device type and a logical controller button to the sprite shown in on-screen
 * prompts. GetIcon chooses per button: gamepads share one set of face-button sprites, and the
 * keyboard has its own sprites. Several keyboard sprites come from arrays indexed by the saved
 * keyboard layout, read through SavableData. GetGamepadIcon returns the device badge: one sprite
 * for the keyboard and one for every other type.
 */
using UnityEngine;

[System.Serializable]
public class GamepadIconsManager
{

	public Sprite b_up;
	public Sprite b_down;
	public Sprite b_right;
	public Sprite b_left;

	public Sprite b_noButton;

	public Sprite b_start;
	/// <summary>
	/// Each keyboard array here and below needs an entry at every index that (int)keyboardLayout
	/// can take, because GetIcon indexes them directly.
	/// </summary>
	public Sprite[] b_up_keyboard;
	public Sprite b_down_keyboard;
	public Sprite[] b_right_keyboard;
	public Sprite[] b_left_keyboard;
	public Sprite[] b_slide_keyboard;

	public Sprite b_space;
	public Sprite b_esc;
	public Sprite b_noKey;

	public Sprite b_LplusR;

	public Sprite keyboard_icon;
	public Sprite gamepad_icon;

	public Sprite switch_handeld_icon;
	public Sprite switch_gamepad_icon;
	public Sprite switch_joycon_icon;

	public Sprite GetGamepadIcon(GamepadType gPad)
	{
		if(gPad == GamepadType.Keyboard)
		{
			return keyboard_icon;
		}

		return gamepad_icon;
	}
	
	public Sprite GetIcon(GamepadType gPad, ControllerButton btn)
	{
		switch(btn)
		{
			// Accept and Cancel are swapped on ProController. There Accept is b_right, while on
			// the other gamepad types it is b_down, and Cancel is the reverse. Unlisted types fall
			// into the default label, so they follow the shared gamepad mapping.
			case ControllerButton.Accept:
				switch(gPad)
				{
					default:
					case GamepadType.PS4:
					case GamepadType.XBox:
					case GamepadType.SwitchJoycons:
					case GamepadType.Unknown:
					case GamepadType.SwitchPro:
					case GamepadType.SteamInput:
						return b_down;

					case GamepadType.ProController:
						return b_right;

					case GamepadType.Keyboard:
						return b_space;
				}

			case ControllerButton.Cancel:
				switch(gPad)
				{
					default:
					case GamepadType.PS4:
					case GamepadType.XBox:
					case GamepadType.SwitchJoycons:
					case GamepadType.Unknown:
					case GamepadType.SwitchPro:
					case GamepadType.SteamInput:
						return b_right;

					case GamepadType.ProController:
						return b_down;

					case GamepadType.Keyboard:
						return b_esc;
				}
			case ControllerButton.B_UP:
				if(gPad == GamepadType.Keyboard)
				{
					return b_up_keyboard[(int)SavableData.GetSettings().keyboardLayout];
				}

				return b_up;
			case ControllerButton.B_DOWN:
				if(gPad == GamepadType.Keyboard)
				{
					return b_down_keyboard;
				}

				return b_down;
			case ControllerButton.B_LEFT:
				if(gPad == GamepadType.Keyboard)
				{
					return b_left_keyboard[(int)SavableData.GetSettings().keyboardLayout];
				}

				return b_left;
			case ControllerButton.B_RIGHT:
				if(gPad == GamepadType.Keyboard)
				{
					return b_right_keyboard[(int)SavableData.GetSettings().keyboardLayout];
				}

				return b_right;
			// Any button value that no case below handles ends up here and shows the empty-button
			// sprite.
			default:
			case ControllerButton.NoButton:
				if(gPad == GamepadType.Keyboard)
				{
					return b_noKey;
				}

				return b_noButton;
			case ControllerButton.L1:
			case ControllerButton.R1:
				if(gPad == GamepadType.Keyboard)
				{
					return b_slide_keyboard[(int)SavableData.GetSettings().keyboardLayout];
				}

				//hide the tooltip on something else (no gamepadicon)
				return b_noKey;
			// On the keyboard, Start and Accept both show the space sprite.
			case ControllerButton.Start:
				if(gPad == GamepadType.Keyboard)
				{
					return b_space;
				}

				return b_start;

		}
	}
}
