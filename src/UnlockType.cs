/// <summary>
/// What an unlock id names; None (also spelled none) means nothing matched.
/// </summary>
public enum UnlockType
{
    Character = 0,
    Stage = 1,
    Music = 2,
    Story = 3,
    None = 4,
    none = None
}
