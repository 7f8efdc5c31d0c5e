/// <summary>
/// In the order of the layout dropdown; QWERTY, the default, keeps the letter keys and the other
/// layout uses the number row.
/// </summary>
public enum KeyboardLayout
{
    QWERTY = 0,
    AZERTY = 1
}
