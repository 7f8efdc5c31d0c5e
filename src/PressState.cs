/// <summary>
/// Two press states, numbered by declaration order: pressed 0, released 1.
/// </summary>
public enum PressState
{
    pressed,
    released
}
