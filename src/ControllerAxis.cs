/// <summary>
/// The horizontal and vertical axes of the pad's left and right sticks.
/// </summary>
public enum ControllerAxis
{
    LeftStickX,
    LeftStickY,
    RightStickX,
    RightStickY
}
