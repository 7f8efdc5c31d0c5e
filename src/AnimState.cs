/// <summary>
/// Animation states of a fighter, from idle through the three ways of being hit.
/// </summary>
public enum AnimState
{
    idle,
    walk,
    jump,
    kneel,
    lying,
    preMosh,
    mosh,
    kicking,
    hitted_from_up,
    hitted_from_down,
    hitted_from_shock
}
