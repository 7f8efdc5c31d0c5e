/// <summary>
/// LEFT and RIGHT are the same sides as left and right.
/// </summary>
public enum DodgeSide
{
    left = 0,
    right = 1,
    LEFT = left,
    RIGHT = right
}
