/// <summary>
/// Cycled in this order by the match settings.
/// </summary>
public enum Difficulty
{
    easy = 0,
    normal = 1,
    hard = 2
}
