/*
 * Holds process-wide input state in static fields: a maxPlayers-sized array of VirtualGamepad
 * components added to this object, the keyboard binding, and Steam Input controller handles. Awake
 * makes the first instance the singleton, rebuilds the gamepads, and turns Steam Input on or off
 * according to CTools.UseSteamInput, with ready false during that work. While Steam Input is
 * active, Update polls the controller handles every frame and refreshes detectedSteamInputs every
 * 0.5 s for IsSteamControllerConnected. The assignment helpers start and stop player-to-gamepad
 * assignment on the VirtualGamepad objects. DeassignAll adds components to the instance's
 * GameObject, so it needs _inst to be set first.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using UnityEngine;


public class GamepadsAPI : MonoBehaviour {
    /// <summary>
    /// False while Awake reinitializes the gamepads and Steam Input.
    /// </summary>
    public static bool ready = false;
    public static readonly int maxPlayers = 4;
    public static float inputLag = 0.01f;


    /// <summary>
    /// Empty until DeassignAll fills it; every static helper below loops over it.
    /// </summary>
    public static VirtualGamepad[] gamepads = new VirtualGamepad[0];
    public static KeyboardBinding keyboardBinding = new KeyboardBinding(KeyboardLayout.QWERTY);

    private static GamepadsAPI _inst = null;
    /// <summary>
    /// Recounted on every read.
    /// </summary>
    public static int connectedPlayers {
        get {
            int connected = 0;
            for(int i = 0; i < gamepads.Length; i++) {
                if (gamepads[i].isConnected)
                    connected++;
            }
            return connected;
        }
    }
    public static bool selectingJoypads = false;
    public static GamepadsAPI instance {
        get {
            return _inst;
        }
    }

    /// <summary>
    /// Input.GetJoystickNames is refreshed at most once per second; a read while Time.time is still
    /// 0 returns the initial null.
    /// </summary>
    public static string[] connectedGamepads {
        get {
            if (Time.time > nextInputRefresh) {
                nextInputRefresh = Time.time + 1.0f;
                _connectedGamepads = Input.GetJoystickNames();
            }
            return _connectedGamepads;
        }
    }
    private static string[] _connectedGamepads = null;
    private static float nextInputRefresh = 0;

    /// <summary>
    /// Empty until ActivateSteamInput sizes it to 16 handles; Update fills it from the front.
    /// </summary>
    public static ControllerHandle_t[] controllerHandles = new ControllerHandle_t[0];
    public static int steamControllersConnected = 0;
    public static ControllerActionSetHandle_t inGameControls;
    public static ControllerActionSetHandle_t inMenuControls;

    public static bool steamInputActive = false;

    /// <summary>
    /// Per controller handle: true if it was among the connected controllers at the last 0.5 s
    /// check, false if it was seen before but not then.
    /// </summary>
    public static Dictionary<ulong, bool> detectedSteamInputs = new Dictionary<ulong, bool>();
    private static float detectedSteamInputsCheckTime = 0;


    void Awake() {
        // A duplicate destroys only this component and leaves the singleton untouched.
        if (_inst != null && _inst != this) {
            Debug.Log("Code should never go here!!");
            Destroy(this);
        }
        else {
            ready = false;
            _inst = this;
            // _inst is set on the line above because DeassignAll adds components through
            // instance.gameObject.
            DeassignAll();
            if (CTools.UseSteamInput) {
                ActivateSteamInput();
            } else {
                DeactivateSteamInput();
            }
            ready = true;
        }
    }
    void Start() {
    }
    void Update() {
        if (steamInputActive) { 
            // Pumps Steam controller state so the connected-handle list below is current.
            SteamController.RunFrame();
            steamControllersConnected = SteamController.GetConnectedControllers(controllerHandles);

            // Uses unscaled time so the check keeps running when the time scale is changed.
            if (Time.unscaledTime > detectedSteamInputsCheckTime) {
                detectedSteamInputsCheckTime = Time.unscaledTime + 0.5f;

                try {
                    // Every known handle is first re-marked false, then each currently connected
                    // handle is marked true or added. Disconnected handles stay in the map as
                    // false rather than being removed.
                    Dictionary<ulong, bool> newDetectedGamepads = new Dictionary<ulong, bool>();
                    foreach (ulong controller in detectedSteamInputs.Keys) {
                        newDetectedGamepads.Add(controller, false);
                    }

                    detectedSteamInputs = new Dictionary<ulong, bool>(newDetectedGamepads);

                    newDetectedGamepads.Clear();
                    for (int i = 0; i < steamControllersConnected; i++) {
                        if (!detectedSteamInputs.ContainsKey(controllerHandles[i].m_ControllerHandle)) {
                            detectedSteamInputs.Add(controllerHandles[i].m_ControllerHandle, true);
                        }
                        else {
                            detectedSteamInputs[controllerHandles[i].m_ControllerHandle] = true;
                        }
                    }
                }
                catch(Exception e) {
                    Debug.LogError(e);
                }
                
            }
        }
    }


    /// <summary>
    /// On success, the two action sets are looked up by name and the handle buffer is sized. On
    /// either failure path, Steam Input is flagged off and the detection map emptied.
    /// </summary>
    public void ActivateSteamInput() {
        if (CTools.isSteamRunningAndInitialized()) {
            if (SteamController.Init()) {
                steamInputActive = true;
                SteamController.RunFrame();
                inGameControls = SteamController.GetActionSetHandle("InGameControls");
                inMenuControls = SteamController.GetActionSetHandle("MenuControls");
                controllerHandles = new ControllerHandle_t[16];
                Debug.Log("Using Steam Input. Found " + SteamController.GetConnectedControllers(controllerHandles) + " input controllers.");
            }
            else {
                steamInputActive = false;
                detectedSteamInputs.Clear();
                Debug.LogError("YOU ARE NOT LOGGED INTO STEAM");
            }
        }
        else {
            steamInputActive = false;
            detectedSteamInputs.Clear();
            Debug.LogError("YOU ARE NOT LOGGED INTO STEAM");
        }
    }
    /// <summary>
    /// Every branch leaves Steam Input flagged off and the detection map empty.
    /// </summary>
    public void DeactivateSteamInput() {
        if (CTools.isSteamRunningAndInitialized()) {
            if (SteamController.Shutdown()) {
                steamInputActive = false;
                detectedSteamInputs.Clear();
            }
            else {
                steamInputActive = false;
                detectedSteamInputs.Clear();
            }
        }
        else {
            steamInputActive = false;
            detectedSteamInputs.Clear();
        }
    }

    public static bool IsSteamControllerConnected(ulong controllerID) {
        return (detectedSteamInputs.ContainsKey(controllerID) && detectedSteamInputs[controllerID]);
    }

    /// <summary>
    /// Matches by controllerID, but only among gamepads already marked assigned.
    /// </summary>
    public static bool InputControllerAlreadyAssigned(int inputID) {
        for (int i = 0; i < gamepads.Length; i++) {
            if (gamepads[i].assigned && gamepads[i].controllerID == inputID)
                return true;
        }
        return false;
    }
    public static bool SteamInputControllerAlreadyAssigned(ControllerHandle_t inputController) {
        for (int i = 0; i < gamepads.Length; i++) {
            if (gamepads[i].assigned && gamepads[i].steamInput == inputController)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Checks the gamepad type regardless of whether that gamepad is assigned.
    /// </summary>
    public static bool KeyboardAlreadyTaken() {
        for (int i = 0; i < gamepads.Length; i++) {
            if (gamepads[i].gamepadType == GamepadType.Keyboard)
                return true;
        }
        return false;
    }

    public static void AssignJoypad(int playerNum = 0) {
        // Rebuilds all slots, then puts only the first gamepad into assignment for player
        // playerNum.
        DeassignAll();
        gamepads[0].StartAssignment(playerNum, 0.15f);
        selectingJoypads = true;
    }
    public static void AssignAllJoypads() {
        DeassignAll();
        for (int i = 0; i < gamepads.Length; i++) {
            // Slot i is offered to player i.
            gamepads[i].StartAssignment(i, 0.15f);
        }
        selectingJoypads = true;
    }
    public static int StopJoypadsAssignment() {
        selectingJoypads = false;
        int assignedCount = 0; 
        for (int i = 0; i < gamepads.Length; i++) {
            // Assignments are counted before StopAssignment runs on each gamepad.
            if (gamepads[i].assigned)
                assignedCount++;
            gamepads[i].StopAssignment();
        }
        return assignedCount;
    }
    public static void DeassignAll() {
        for (int i = 0; i < gamepads.Length; i++) {
            // The bool check skips slots whose component is missing or already destroyed.
            if (gamepads[i])
                Destroy(gamepads[i]);
        }

        gamepads = new VirtualGamepad[maxPlayers];

        for (int i = 0; i < gamepads.Length; i++) {
            gamepads[i] = instance.gameObject.AddComponent<VirtualGamepad>();
        }
    }
    /// <summary>
    /// Like DeassignAll, but keeps the component in slot 0 and replaces slots 1 and up.
    /// </summary>
    public static void DeassignAllExceptFirst() {
        for (int i = 1; i < gamepads.Length; i++) {
            if (gamepads[i])
                Destroy(gamepads[i]);
        }

        VirtualGamepad firstController = gamepads[0];
        gamepads = new VirtualGamepad[maxPlayers];
        gamepads[0] = firstController;

        for (int i = 1; i < gamepads.Length; i++) {
            gamepads[i] = instance.gameObject.AddComponent<VirtualGamepad>();
        }
    }
    /// <summary>
    /// Keyboard play is offered only while Steam Input is inactive.
    /// </summary>
    public static bool CanPlayWithKeyboard() {
        return !steamInputActive;
    }
}
