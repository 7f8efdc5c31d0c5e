/*
 * Wraps one player's input device, which is a keyboard, a Unity joystick or a Steam Input
 * controller, behind a single set of button, axis and vibration queries. While unassigned and in
 * assignment mode, Update polls the Space key and each unclaimed Steam controller's Join action
 * and binds the first device that answers through AssignAs. After that, Update keeps isConnected
 * current and stops rumble once its end time passes. Button queries turn a logical
 * ControllerButton into a key code, joystick button index or Steam action name through
 * GetButtonID. For Steam Input, the static registry keyed by controller index works out press and
 * release edges from one frame to the next.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public enum VibrationFrequency
{
	LOW,
	HIGH
}
/// <summary>
/// One instance per player slot. The static helpers also poll every connected device, or every
/// instance in GamepadsAPI.gamepads.
/// </summary>
public class VirtualGamepad : MonoBehaviour
{
	/// <summary>
	/// Set by StartAssignment and cleared by StopAssignment or by the first Update that runs after
	/// a device is bound.
	/// </summary>
	private bool assigning;

	[HideInInspector]
	public GamepadType gamepadType;

	public static readonly bool only_steam_input = true;

	/// <summary>
	/// Index of the bound device: a slot in GamepadsAPI.controllerHandles for Steam Input, a
	/// zero-based Unity joystick number otherwise, or -1 for none or keyboard.
	/// </summary>
	[Range(-1f, 16f)]
	public int controllerID;

	/// <summary>
	/// Player slot this pad is being assigned to. Deassign resets it to -1.
	/// </summary>
	[Range(-1f, 4f)]
	public int playerIndexSet = -1;

	/// <summary>
	/// Only Update writes this. Every instance query returns false or 0 while it is false.
	/// </summary>
	public bool isConnected;

	public float getNormalizedLRShift
	{
		get
		{
			int lastSlot = GamepadsAPI.maxPlayers - 1;
			// With maxPlayers 4 (lastSlot 3) this maps slot 0..3 to -1, -1/3, 1/3, 1.
			return (lastSlot * ((float)playerIndexSet / lastSlot) - lastSlot / 2f) / (lastSlot / 2f);
		}
	}

	/// <summary>
	/// A pad counts as assigned as soon as it has any type other than Unknown, so Deassign and
	/// Awake both make it unassigned.
	/// </summary>
	public bool assigned => gamepadType != GamepadType.Unknown;

	/// <summary>
	/// Valid only after AssignAs with SteamInput. Deassign leaves it unchanged.
	/// </summary>
	public ControllerHandle_t steamInput;

	public string gamepadName = "Unassigned";

	private string gamepadID = "null";

	private void Awake()
	{
		gamepadType = GamepadType.Unknown;
	}

	/// <summary>
	/// Time before which readyToReassign is false. Both StartAssignment and OnGamepadAssigned push
	/// it forward.
	/// </summary>
	private float assignTimeStart;

	/// <summary>
	/// Cleared at the start of every Update and drawn by OnGUI, so a message shows only for frames
	/// where Steam was found uninitialised during assignment.
	/// </summary>
	private string debugstring;

	private void Update()
	{
		debugstring = "";
		// Unassigned pads report no connection state and return early. They look for a joining
		// device only while assigning and after the delay has run out.
		if (!assigned)
		{
			if (assigning && readyToReassign && GamepadsAPI.steamInputActive)
			{
				if (UnityEngine.Input.GetKeyDown(KeyCode.Space) && !GamepadsAPI.KeyboardAlreadyTaken())
				{
					AssignAs(GamepadType.Keyboard, -1, "Keyboard");
				}
				if (CTools.isSteamRunningAndInitialized())
				{
					for (int i = 0; i < GamepadsAPI.steamControllersConnected; i++)
					{
						if (!GamepadsAPI.SteamInputControllerAlreadyAssigned(GamepadsAPI.controllerHandles[i]))
						{
							// The in-game action set is activated before reading Join so the
							// action handle resolves for this controller.
							SteamController.ActivateActionSet(GamepadsAPI.controllerHandles[i], GamepadsAPI.inGameControls);
							if (GetButtonDown(i, GamepadType.SteamInput, ControllerButton.Join))
							{
								AssignAs(GamepadType.SteamInput, i, GamepadsAPI.controllerHandles[i].ToString());
								// Stops at the first joining controller so that one press binds
								// only one handle.
								break;
							}
						}
					}
				}
				else
				{
					debugstring = "Steam not initialized. Please, restart the game.";
				}
			}
			return;
		}
		// Assignment mode ends on the first frame a device is bound.
		assigning = false;
		if (GamepadsAPI.steamInputActive)
		{
			isConnected = gamepadType == GamepadType.Keyboard || GamepadsAPI.IsSteamControllerConnected(steamInput.m_ControllerHandle);
			// Sends a zero-speed vibration once when the rumble window ends. vibrationStopped
			// stops the call from repeating every frame until Vibrate clears the flag again.
			if (isConnected && !IsVibrating() && !vibrationStopped)
			{
				vibrationStopped = true;
				SteamController.TriggerVibration(steamInput, 0, 0);
			}
		}
		else
		{
			// Without Steam Input, connection is not tracked and the pad is always treated as
			// connected.
			isConnected = true;
		}
	}

	public bool IsKeyboard()
	{
		return gamepadType == GamepadType.Keyboard;
	}

	/// <summary>
	/// Blocks readyToReassign for 0.15 s after a bind.
	/// </summary>
	private void OnGamepadAssigned()
	{
		assignTimeStart = Time.time + 0.15f;
	}

	/// <summary>
	/// id is an index into GamepadsAPI.controllerHandles for SteamInput, and a joystick number or
	/// -1 otherwise. A ProController keeps its previous controllerID, and its display name is
	/// nameID.
	/// </summary>
	public void AssignAs(GamepadType type, int id, string nameID)
	{
		gamepadID = nameID;
		gamepadType = type;
		if (type != GamepadType.ProController)
		{
			controllerID = id;
		}
		switch (type)
		{
		case GamepadType.Unknown:
			gamepadName = (gamepadID = "Unknown");
			break;
		case GamepadType.PlayStation:
			gamepadName = "PS4 Controller";
			break;
		case GamepadType.XBox:
			gamepadName = "XBox Controller";
			break;
		case GamepadType.Generic:
			gamepadName = "Generic Controller";
			break;
		case GamepadType.ProController:
			gamepadName = nameID;
			break;
		case GamepadType.Keyboard:
			gamepadName = "Keyboard";
			break;
		case GamepadType.SteamInput:
			// The handle at index id is stored in steamInput, which the instance button, axis and
			// vibration calls then read.
			SteamController.ActivateActionSet(GamepadsAPI.controllerHandles[id], GamepadsAPI.inGameControls);
			steamInput = GamepadsAPI.controllerHandles[id];
			gamepadName = GetSteamInputControllerName(GamepadsAPI.controllerHandles[id]);
			gamepadName = "Steam Input";
			gamepadID = GamepadsAPI.controllerHandles[id].ToString();
			break;
		}
		OnGamepadAssigned();
	}

	/// <summary>
	/// Classifies a Unity joystick only by the length of its name string, then by a "Pro
	/// Controller" substring, which yields Unknown. CheckButtonStateFromEverythingConnected skips
	/// Unknown joysticks.
	/// </summary>
	public static GamepadType GetGamepadTypeOf(int index)
	{
		int nameLength = GamepadsAPI.connectedGamepads[index].Length;
		if (nameLength == 19)
		{
			return GamepadType.PlayStation;
		}
		if (nameLength == 33)
		{
			return GamepadType.XBox;
		}
		if (GamepadsAPI.connectedGamepads[index].Contains("Pro Controller"))
		{
			return GamepadType.Unknown;
		}
		return GamepadType.Generic;
	}

	/// <summary>
	/// Linear search of GMode.players by reference. Returns null when no player holds this pad.
	/// </summary>
	public PlayerController GetControlledPlayer()
	{
		for (int i = 0; i < GMode.players.Count; i++)
		{
			if (GMode.players[i].gamepad == this)
			{
				return GMode.players[i];
			}
		}
		return null;
	}

	public bool readyToReassign => Time.time > assignTimeStart;

	/// <summary>
	/// Clears any current binding first. Update then accepts a join only after waitForAssign
	/// seconds, for example 0.15 s by default.
	/// </summary>
	public void StartAssignment(int playerIndex, float waitForAssign = 0.15f)
	{
		Deassign();
		assignTimeStart = Time.time + waitForAssign;
		assigning = true;
		playerIndexSet = playerIndex;
	}

	/// <summary>
	/// A pad left unbound is fully reset, including playerIndexSet.
	/// </summary>
	public void StopAssignment()
	{
		assigning = false;
		if (!assigned)
		{
			Deassign();
		}
	}

	public void Deassign()
	{
		controllerID = -1;
		playerIndexSet = -1;
		gamepadType = GamepadType.Unknown;
		gamepadName = (gamepadID = "null");
	}

	private void OnGUI()
	{
		if (debugstring != null)
		{
			GUI.Label(new Rect(10f, Screen.height - 410, 400f, 400f), debugstring, CTools.GetGUISTyle(TextAnchor.LowerLeft, 11, new Color(1f, 1f, 1f, 0.6f)));
		}
	}

	/// <summary>
	/// Outer key is the Steam controller index and inner key the logical button. Instance and
	/// static queries share the same entries.
	/// </summary>
	public static Dictionary<int, Dictionary<ControllerButton, PressedButtonRegistry>> lastButtonPressRegistry = new Dictionary<int, Dictionary<ControllerButton, PressedButtonRegistry>>();

	/// <summary>
	/// Creates the per-controller and per-button entries on first use, so later lookups in
	/// GetButtonDown and GetButtonUp find them.
	/// </summary>
	private static void SteamButtonPressedRegistryUpdate(int controllerID, ControllerButton button, PressState pressStateCheck)
	{
		if (!lastButtonPressRegistry.ContainsKey(controllerID))
		{
			lastButtonPressRegistry.Add(controllerID, new Dictionary<ControllerButton, PressedButtonRegistry>());
		}
		if (lastButtonPressRegistry[controllerID].ContainsKey(button))
		{
			lastButtonPressRegistry[controllerID][button].UpdateState(pressStateCheck);
		}
		else
		{
			lastButtonPressRegistry[controllerID].Add(button, new PressedButtonRegistry(pressStateCheck));
		}
	}

	public bool GetButton(ControllerButton button)
	{
		if (!assigned || !isConnected)
		{
			return false;
		}
		if (gamepadType == GamepadType.SteamInput)
		{
			string actionName;
			int buttonID = GetButtonID(gamepadType, button, out actionName);
			// For Steam Input, GetButtonID returns 1 when an action name is mapped. The digital
			// action state is then read from the bound handle.
			bool pressed = buttonID >= 1 && SteamController.GetDigitalActionData(steamInput, SteamController.GetDigitalActionHandle(actionName)).bState >= 1;
			// Each poll records the current state, which gives the registry its edge detection. A
			// button that is never polled never records a change.
			SteamButtonPressedRegistryUpdate(controllerID, button, pressed ? PressState.pressed : PressState.released);
			return pressed;
		}
		return GetButtonID(gamepadType, button) >= 0 && GetButton(controllerID, gamepadType, button);
	}

	public bool GetButtonDown(ControllerButton button)
	{
		if (!assigned || !isConnected)
		{
			return false;
		}
		if (gamepadType == GamepadType.SteamInput)
		{
			// GetButton must run first because it creates and updates the registry entry that
			// justPressed reads. The && means the entry is read only when the button is held.
			return GetButton(button) && lastButtonPressRegistry[controllerID][button].justPressed;
		}
		return GetButtonID(gamepadType, button) >= 0 && GetButtonDown(controllerID, gamepadType, button);
	}

	public bool GetButtonUp(ControllerButton button)
	{
		if (!assigned || !isConnected)
		{
			return false;
		}
		if (gamepadType == GamepadType.SteamInput)
		{
			// GetButton always runs here and updates the entry, so justReleased reads this frame's
			// state.
			return !GetButton(button) && lastButtonPressRegistry[controllerID][button].justReleased;
		}
		return GetButtonID(gamepadType, button) >= 0 && GetButtonUp(controllerID, gamepadType, button);
	}

	/// <summary>
	/// Stateless form used for devices that are not bound to an instance. For Steam Input,
	/// controllerID indexes GamepadsAPI.controllerHandles. For joysticks, Unity's joystick names
	/// are one-based, so index 0 reads "joystick 1 button N".
	/// </summary>
	public static bool GetButton(int controllerID, GamepadType gamepadType, ControllerButton button)
	{
		if (gamepadType == GamepadType.SteamInput)
		{
			bool pressed = GetButtonID(gamepadType, button, out var actionName) >= 1 && SteamController.GetDigitalActionData(GamepadsAPI.controllerHandles[controllerID], SteamController.GetDigitalActionHandle(actionName)).bState >= 1;
			SteamButtonPressedRegistryUpdate(controllerID, button, pressed ? PressState.pressed : PressState.released);
			return pressed;
		}
		int buttonID = GetButtonID(gamepadType, button);
		if (buttonID >= 0)
		{
			if (gamepadType == GamepadType.Keyboard)
			{
				// For the keyboard, the button ID is a KeyCode value, and controllerID is ignored.
				return UnityEngine.Input.GetKey((KeyCode)buttonID);
			}
			return UnityEngine.Input.GetKey("joystick " + (controllerID + 1) + " button " + buttonID);
		}
		return false;
	}

	public static bool GetButtonDown(int controllerID, GamepadType gamepadType, ControllerButton button)
	{
		if (gamepadType == GamepadType.SteamInput)
		{
			return GetButton(controllerID, gamepadType, button) && lastButtonPressRegistry[controllerID][button].justPressed;
		}
		int buttonID = GetButtonID(gamepadType, button);
		if (buttonID >= 0)
		{
			if (gamepadType == GamepadType.Keyboard)
			{
				return UnityEngine.Input.GetKeyDown((KeyCode)buttonID);
			}
			return UnityEngine.Input.GetKeyDown("joystick " + (controllerID + 1) + " button " + buttonID);
		}
		return false;
	}

	public static bool GetButtonUp(int controllerID, GamepadType gamepadType, ControllerButton button)
	{
		if (gamepadType == GamepadType.SteamInput)
		{
			return !GetButton(controllerID, gamepadType, button) && lastButtonPressRegistry[controllerID][button].justReleased;
		}
		int buttonID = GetButtonID(gamepadType, button);
		if (buttonID >= 0)
		{
			if (gamepadType == GamepadType.Keyboard)
			{
				return UnityEngine.Input.GetKeyUp((KeyCode)buttonID);
			}
			return UnityEngine.Input.GetKeyUp("joystick " + (controllerID + 1) + " button " + buttonID);
		}
		return false;
	}

	/// <summary>
	/// mode 0 asks whether a button is held, 1 whether it was just pressed, and 2 whether it was
	/// just released. The keyboard is checked first. Then either every Unity joystick or every
	/// Steam controller is checked, depending on steamInputActive. The first device that matches
	/// returns true.
	/// </summary>
	private static bool CheckButtonStateFromEverythingConnected(ControllerButton button, int mode)
	{
		switch (mode)
		{
		case 0:
			if (GetButton(-1, GamepadType.Keyboard, button))
			{
				return true;
			}
			break;
		case 1:
			if (GetButtonDown(-1, GamepadType.Keyboard, button))
			{
				return true;
			}
			break;
		case 2:
			if (GetButtonUp(-1, GamepadType.Keyboard, button))
			{
				return true;
			}
			break;
		}
		if (!GamepadsAPI.steamInputActive)
		{
			for (int i = 0; i < GamepadsAPI.connectedGamepads.Length; i++)
			{
				GamepadType gamepadTypeOf = GetGamepadTypeOf(i);
				if (gamepadTypeOf != GamepadType.Unknown)
				{
					switch (mode)
					{
					case 0:
						if (GetButton(i, gamepadTypeOf, button))
						{
							return true;
						}
						break;
					case 1:
						if (GetButtonDown(i, gamepadTypeOf, button))
						{
							return true;
						}
						break;
					case 2:
						if (GetButtonUp(i, gamepadTypeOf, button))
						{
							return true;
						}
						break;
					}
				}
			}
		}
		else if (CTools.isSteamRunningAndInitialized())
		{
			for (int j = 0; j < GamepadsAPI.steamControllersConnected; j++)
			{
				// The action set is activated for each controller before reading, so an action
				// name resolves on controllers no instance has bound.
				SteamController.ActivateActionSet(GamepadsAPI.controllerHandles[j], GamepadsAPI.inGameControls);
				switch (mode)
				{
				case 0:
					if (GetButton(j, GamepadType.SteamInput, button))
					{
						return true;
					}
					break;
				case 1:
					if (GetButtonDown(j, GamepadType.SteamInput, button))
					{
						return true;
					}
					break;
				case 2:
					if (GetButtonUp(j, GamepadType.SteamInput, button))
					{
						return true;
					}
					break;
				}
			}
		}
		else
		{
			Debug.LogError("Steam not initialized. Please, restart the game.");
		}
		return false;
	}

	public static bool GetButtonFromEverythingConnected(ControllerButton button)
	{
		return CheckButtonStateFromEverythingConnected(button, 0);
	}

	public static bool GetButtonDownFromEverythingConnected(ControllerButton button)
	{
		return CheckButtonStateFromEverythingConnected(button, 1);
	}

	public static bool GetButtonUpFromEverythingConnected(ControllerButton button)
	{
		return CheckButtonStateFromEverythingConnected(button, 2);
	}

	/// <summary>
	/// Only assigned instances take part. Each instance also checks its own isConnected.
	/// </summary>
	public static bool GetButtonFromAll(ControllerButton button)
	{
		for (int i = 0; i < GamepadsAPI.gamepads.Length; i++)
		{
			if (GamepadsAPI.gamepads[i].assigned && GamepadsAPI.gamepads[i].GetButton(button))
			{
				return true;
			}
		}
		return false;
	}

	public static bool GetButtonDownFromAll(ControllerButton button)
	{
		for (int i = 0; i < GamepadsAPI.gamepads.Length; i++)
		{
			if (GamepadsAPI.gamepads[i].assigned && GamepadsAPI.gamepads[i].GetButtonDown(button))
			{
				return true;
			}
		}
		return false;
	}

	public static bool GetButtonUpFromAll(ControllerButton button)
	{
		for (int i = 0; i < GamepadsAPI.gamepads.Length; i++)
		{
			if (GamepadsAPI.gamepads[i].assigned && GamepadsAPI.gamepads[i].GetButtonUp(button))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Values inside the dead zone become 0. A magnitude over 1 becomes +1 or -1, keeping its sign.
	/// </summary>
	public static float DeadZoneFix(float axisValue)
	{
		if (Mathf.Abs(axisValue) < CTools.analogDeadZone)
		{
			return 0f;
		}
		if (Mathf.Abs(axisValue) > 1f)
		{
			return Mathf.Sign(axisValue);
		}
		return axisValue;
	}

	/// <summary>
	/// Returns a value in [-1, 1] after the dead zone is applied, and 0 for unassigned or
	/// disconnected pads. Keyboard right-stick axes come from the mouse. Steam Input reads the
	/// "Move" and "Camera" analog actions.
	/// </summary>
	public float GetAxis(ControllerAxis axis)
	{
		if (!assigned || !isConnected)
		{
			return 0f;
		}
		switch (axis)
		{
		case ControllerAxis.LeftStickX:
			switch (gamepadType)
			{
			case GamepadType.XBox:
			case GamepadType.PlayStation:
			case GamepadType.Generic:
			case GamepadType.ProController:
				return DeadZoneFix(UnityEngine.Input.GetAxis("joystick " + (controllerID + 1) + " Horizontal"));
			case GamepadType.Keyboard:
				return DeadZoneFix(UnityEngine.Input.GetAxis("Horizontal"));
			case GamepadType.SteamInput:
				return DeadZoneFix(SteamController.GetAnalogActionData(steamInput, SteamController.GetAnalogActionHandle("Move")).x);
			default:
				return 0f;
			}
		case ControllerAxis.LeftStickY:
			switch (gamepadType)
			{
			case GamepadType.XBox:
			case GamepadType.PlayStation:
			case GamepadType.Generic:
			case GamepadType.ProController:
				return DeadZoneFix(UnityEngine.Input.GetAxis("joystick " + (controllerID + 1) + " Vertical"));
			case GamepadType.Keyboard:
				return DeadZoneFix(UnityEngine.Input.GetAxis("Vertical"));
			case GamepadType.SteamInput:
				return DeadZoneFix(SteamController.GetAnalogActionData(steamInput, SteamController.GetAnalogActionHandle("Move")).y);
			default:
				return 0f;
			}
		case ControllerAxis.RightStickX:
			switch (gamepadType)
			{
			case GamepadType.XBox:
			case GamepadType.Generic:
			case GamepadType.ProController:
				// For joystick types, right-stick X is negated and Y is not. PlayStation pads read
				// different axis numbers from the other joystick types.
				return DeadZoneFix(0f - UnityEngine.Input.GetAxis("joystick " + (controllerID + 1) + " Axis4"));
			case GamepadType.PlayStation:
				return DeadZoneFix(0f - UnityEngine.Input.GetAxis("joystick " + (controllerID + 1) + " Axis3"));
			case GamepadType.Keyboard:
				return DeadZoneFix(UnityEngine.Input.GetAxis("Mouse X"));
			case GamepadType.SteamInput:
				return DeadZoneFix(SteamController.GetAnalogActionData(steamInput, SteamController.GetAnalogActionHandle("Camera")).x);
			default:
				return 0f;
			}
		case ControllerAxis.RightStickY:
			switch (gamepadType)
			{
			case GamepadType.XBox:
			case GamepadType.Generic:
			case GamepadType.ProController:
				return DeadZoneFix(UnityEngine.Input.GetAxis("joystick " + (controllerID + 1) + " Axis5"));
			case GamepadType.PlayStation:
				return DeadZoneFix(UnityEngine.Input.GetAxis("joystick " + (controllerID + 1) + " Axis6"));
			case GamepadType.Keyboard:
				return DeadZoneFix(UnityEngine.Input.GetAxis("Mouse Y"));
			case GamepadType.SteamInput:
				return DeadZoneFix(SteamController.GetAnalogActionData(steamInput, SteamController.GetAnalogActionHandle("Camera")).y);
			default:
				return 0f;
			}
		default:
			return 0f;
		}
	}

	/// <summary>
	/// Asks Steam which physical input is bound to the button's action in the controller's current
	/// action set, and names the first one. It returns "???" when nothing is bound.
	/// </summary>
	public string GetSteamInputControllerButtonName(ControllerButton button)
	{
		EControllerActionOrigin[] origins = new EControllerActionOrigin[8];
		GetButtonID(GamepadType.SteamInput, button, out string actionName);
		if (SteamController.GetDigitalActionOrigins(steamInput, SteamController.GetCurrentActionSet(steamInput), SteamController.GetDigitalActionHandle(actionName), origins) > 0)
		{
			return SteamController.GetStringForActionOrigin(origins[0]);
		}
		return "???";
	}

	/// <summary>
	/// Maps the Steam-reported input type to a readable name. Any type not listed becomes "Unknown
	/// Controller".
	/// </summary>
	public string GetSteamInputControllerName(ControllerHandle_t controller)
	{
		switch (SteamController.GetInputTypeForHandle(controller))
		{
		case ESteamInputType.k_ESteamInputType_SteamController:
			return "Steam controller";
		case ESteamInputType.k_ESteamInputType_XBox360Controller:
			return "XBox 360 controller";
		case ESteamInputType.k_ESteamInputType_XBoxOneController:
			return "XBox One controller";
		case ESteamInputType.k_ESteamInputType_GenericGamepad:
			return "Generic XInput";
		case ESteamInputType.k_ESteamInputType_PS3Controller:
			return "PS3 controller";
		case ESteamInputType.k_ESteamInputType_PS4Controller:
			return "PS4 controller";
		case ESteamInputType.k_ESteamInputType_SwitchProController:
			return "Switch PRO Controller";
		default:
			return "Unknown Controller";
		}
	}

	public static int GetButtonID(GamepadType gamepadType, ControllerButton button)
	{
		return GetButtonID(gamepadType, button, out _);
	}

	/// <summary>
	/// The return value means different things by type. Keyboard gives a KeyCode value, a joystick
	/// gives a button index, Steam Input gives 1 with the action name in actionName, and -1 means
	/// unmapped.
	/// </summary>
	public static int GetButtonID(GamepadType gamepadType, ControllerButton button, out string actionName)
	{
		actionName = null;
		switch (button)
		{
		case ControllerButton.B_DOWN:
			switch (gamepadType)
			{
			case GamepadType.PlayStation:
				return 1;
			case GamepadType.XBox:
			case GamepadType.Generic:
			case GamepadType.ProController:
				return 0;
			case GamepadType.Keyboard:
				return (int)GamepadsAPI.keyboardBinding.jumpButton;
			case GamepadType.SteamInput:
				actionName = "jump";
				return 1;
			default:
				Debug.LogError(gamepadType + " dosn't have a button named " + button);
				return -1;
			}
		case ControllerButton.B_RIGHT:
			switch (gamepadType)
			{
			case GamepadType.PlayStation:
				return 2;
			case GamepadType.XBox:
			case GamepadType.Generic:
			case GamepadType.ProController:
				return 1;
			case GamepadType.Keyboard:
				return (int)GamepadsAPI.keyboardBinding.defenseButton;
			case GamepadType.SteamInput:
				actionName = "attack_3";
				return 1;
			default:
				Debug.LogError(gamepadType + " dosn't have a button named " + button);
				return -1;
			}
		case ControllerButton.B_LEFT:
			switch (gamepadType)
			{
			case GamepadType.PlayStation:
				return 0;
			case GamepadType.XBox:
			case GamepadType.Generic:
			case GamepadType.ProController:
				return 2;
			case GamepadType.Keyboard:
				return (int)GamepadsAPI.keyboardBinding.attackButton;
			case GamepadType.SteamInput:
				actionName = "attack_1";
				return 1;
			default:
				Debug.LogError(gamepadType + " dosn't have a button named " + button);
				return -1;
			}
		case ControllerButton.B_UP:
			switch (gamepadType)
			{
			case GamepadType.PlayStation:
			case GamepadType.XBox:
			case GamepadType.Generic:
			case GamepadType.ProController:
				return 3;
			case GamepadType.Keyboard:
				return (int)GamepadsAPI.keyboardBinding.moshButton;
			case GamepadType.SteamInput:
				actionName = "attack_2";
				return 1;
			default:
				Debug.LogError(gamepadType + " dosn't have a button named " + button);
				return -1;
			}
		case ControllerButton.L1:
			switch (gamepadType)
			{
			case GamepadType.PlayStation:
				return 4;
			case GamepadType.XBox:
			case GamepadType.Generic:
				return 4;
			case GamepadType.Keyboard:
				return (int)GamepadsAPI.keyboardBinding.slideButton;
			case GamepadType.SteamInput:
				actionName = "left_smash";
				return 1;
			default:
				Debug.LogError(gamepadType + " dosn't have a button named " + button);
				return -1;
			}
		case ControllerButton.R1:
			switch (gamepadType)
			{
			case GamepadType.PlayStation:
				return 5;
			case GamepadType.XBox:
			case GamepadType.Generic:
				return 5;
			case GamepadType.Keyboard:
				return (int)GamepadsAPI.keyboardBinding.slideButton;
			case GamepadType.SteamInput:
				actionName = "right_smash";
				return 1;
			default:
				Debug.LogError(gamepadType + " dosn't have a button named " + button);
				return -1;
			}
		case ControllerButton.Start:
			switch (gamepadType)
			{
			case GamepadType.PlayStation:
				return 9;
			case GamepadType.XBox:
			case GamepadType.Generic:
				return 7;
			case GamepadType.Keyboard:
				return (int)KeyCode.Escape;
			case GamepadType.SteamInput:
				actionName = "pause_menu";
				return 1;
			default:
				Debug.LogError(gamepadType + " dosn't have a button named " + button);
				return -1;
			}
		case ControllerButton.Select:
			switch (gamepadType)
			{
			case GamepadType.PlayStation:
				return 8;
			case GamepadType.XBox:
			case GamepadType.Generic:
				return 6;
			case GamepadType.Keyboard:
				return (int)GamepadsAPI.keyboardBinding.finalButton;
			case GamepadType.SteamInput:
				return 1;
			default:
				Debug.LogError(gamepadType + " dosn't have a button named " + button);
				return -1;
			}
		case ControllerButton.Accept:
			switch (gamepadType)
			{
			case GamepadType.PlayStation:
				return 1;
			case GamepadType.XBox:
			case GamepadType.Generic:
			case GamepadType.ProController:
				return 0;
			case GamepadType.Keyboard:
				return (int)KeyCode.Space;
			case GamepadType.SteamInput:
				actionName = "jump";
				return 1;
			default:
				Debug.LogError(gamepadType + " dosn't have a button named " + button);
				return -1;
			}
		case ControllerButton.Cancel:
			switch (gamepadType)
			{
			case GamepadType.PlayStation:
				return 2;
			case GamepadType.XBox:
			case GamepadType.Generic:
			case GamepadType.ProController:
				return 1;
			case GamepadType.Keyboard:
				return (int)KeyCode.Escape;
			case GamepadType.SteamInput:
				actionName = "attack_3";
				return 1;
			default:
				// Unlike the other buttons, an unmapped Cancel returns -1 without logging an
				// error.
				return -1;
			}
		case ControllerButton.Join:
			switch (gamepadType)
			{
			case GamepadType.PlayStation:
			case GamepadType.XBox:
			case GamepadType.Generic:
			case GamepadType.ProController:
				// Joystick types reuse the Start mapping. For example, an XBox pad gets button 7
				// and a PlayStation pad gets button 9.
				return GetButtonID(gamepadType, ControllerButton.Start, out actionName);
			case GamepadType.Keyboard:
				return (int)KeyCode.Space;
			case GamepadType.SteamInput:
				actionName = "pause_menu";
				return 1;
			default:
				Debug.LogError(gamepadType + " dosn't have a button named " + button);
				return -1;
			}
		case ControllerButton.AlternativeJump:
			if (gamepadType == GamepadType.Keyboard)
			{
				return (int)KeyCode.UpArrow;
			}
			// Every other type reuses the B_DOWN mapping.
			return GetButtonID(gamepadType, ControllerButton.B_DOWN);
		default:
			Debug.LogError(gamepadType + " dosn't have a button named " + button + " AT ALL!");
			return -1;
		}
	}

	/// <summary>
	/// Time.time at which the current rumble ends. IsVibrating compares against it, and Update
	/// stops the motors once it has passed.
	/// </summary>
	public float endVibrationTime;

	private bool vibrationStopped;

	public VibrationFrequency vibrationFrequency;

	public bool IsVibrating()
	{
		return endVibrationTime > Time.time;
	}

	/// <summary>
	/// The rumble window is only ever extended. For example, at time 10 with an end time of 12,
	/// Vibrate(HIGH, 1) gives 11, which is not past 12, so the call is ignored and the frequency
	/// stays as it was.
	/// </summary>
	public void Vibrate(VibrationFrequency frequency, float durationTime)
	{
		if (Time.time + durationTime > endVibrationTime)
		{
			endVibrationTime = Time.time + durationTime;
			vibrationFrequency = frequency;
			vibrationStopped = false;
			if (GamepadsAPI.steamInputActive)
			{
				// LOW runs the motors at full speed, HIGH at 10000.
				ushort motorSpeed = (ushort)((vibrationFrequency == VibrationFrequency.LOW) ? ushort.MaxValue : 10000);
				SteamController.TriggerVibration(steamInput, motorSpeed, motorSpeed);
			}
		}
	}

	/// <summary>
	/// Picks the text key "pressToStart_noStart" when any pad is bound to the keyboard, and
	/// "pressToStart" otherwise.
	/// </summary>
	public static string GetSplusLString()
	{
		for (int i = 0; i < GamepadsAPI.gamepads.Length; i++)
		{
			if (GamepadsAPI.gamepads[i].gamepadType == GamepadType.Keyboard)
			{
				return Language.GetText("pressToStart_noStart");
			}
		}
		return Language.GetText("pressToStart");
	}

	/// <summary>
	/// Matches the Start mapping, where the keyboard uses Escape.
	/// </summary>
	public string GetStartButtonToString()
	{
		if (gamepadType == GamepadType.Keyboard)
		{
			return "Esc";
		}
		return "Start";
	}

	public static KeyCode GetFirstKeyPressed()
	{
		// Scans the keys A through Z. Escape is returned when none is held.
		for (int i = (int)KeyCode.A; i <= (int)KeyCode.Z; i++)
		{
			if (UnityEngine.Input.GetKey((KeyCode)i))
			{
				return (KeyCode)i;
			}
		}
		return KeyCode.Escape;
	}
}
/// <summary>
/// Tracks one button's last polled state and the rendered frame in which it changed. Either edge
/// property is true only during that frame.
/// </summary>
public class PressedButtonRegistry
{
	private int changedAtFrame;

	private PressState lastState = PressState.released;

	public PressedButtonRegistry(PressState newState)
	{
		lastState = newState;
		// A new entry counts as changed in its creation frame only when the button is held, so a
		// first query made while it is held already reports justPressed, and none reports a release.
		changedAtFrame = newState == PressState.pressed ? Time.renderedFrameCount : -1;
	}

	public void UpdateState(PressState newState)
	{
		// A repeated poll in the same state keeps the original frame, so many queries within one
		// frame all see the same edge.
		if (newState != lastState)
		{
			lastState = newState;
			changedAtFrame = Time.renderedFrameCount;
		}
	}

	public bool justPressed
	{
		get
		{
			if (Time.renderedFrameCount == changedAtFrame)
			{
				return lastState == PressState.pressed;
			}
			return false;
		}
	}

	public bool justReleased
	{
		get
		{
			if (Time.renderedFrameCount == changedAtFrame)
			{
				return lastState == PressState.released;
			}
			return false;
		}
	}
}
