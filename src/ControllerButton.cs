/// <summary>
/// Logical pad buttons; VirtualGamepad.GetButtonID maps each to a device button. The values are
/// stored in scenes, so they stay fixed.
/// </summary>
public enum ControllerButton
{
    Accept = 0,
    Cancel = 1,
    B_UP = 2,
    B_DOWN = 3,
    B_LEFT = 4,
    B_RIGHT = 5,
    L1 = 6,
    R1 = 7,
    Start = 8,
    Select = 9,
    Join = 10,
    AlternativeJump = 11,
    NoButton = 12
}
