/// <summary>
/// None (no team, everyone is an enemy) comes first and Yellow last; team selection wraps on that
/// order.
/// </summary>
public enum Team
{
    None = 0,
    Red = 1,
    Blue = 2,
    Green = 3,
    Yellow = 4
}
