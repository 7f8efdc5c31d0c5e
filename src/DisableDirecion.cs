/// <summary>
/// Up acts above the height, underHeight below it.
/// </summary>
public enum DisableDirecion
{
    Up = 0,
    underHeight = 1
}
