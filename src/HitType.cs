/// <summary>
/// down_hit is also the state before any hit.
/// </summary>
public enum HitType
{
    down_hit = 0,
    up_hit = 1,
    electric_hit = 2
}
