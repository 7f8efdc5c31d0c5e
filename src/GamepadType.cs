/// <summary>
/// Unknown (also spelled UNKNOWN) is 0, the unassigned slot; PS4 is the PlayStation pad.
/// SwitchPro and ProController are different pads.
/// </summary>
public enum GamepadType
{
    Unknown = 0,
    UNKNOWN = Unknown,
    Keyboard = 1,
    SteamInput = 2,
    XBox = 3,
    PlayStation = 4,
    PS4 = PlayStation,
    Generic = 5,
    ProController = 6,
    SwitchPro = 7,
    SwitchJoycons = 8
}
