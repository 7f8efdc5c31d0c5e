/// <summary>
/// In display order; the values are the ID attributes of the language files and are kept in the
/// save.
/// </summary>
public enum languages
{
    english = 0,
    italian = 1,
    spanish = 2,
    chinese = 3,
    japanese = 4,
    russian = 5
}
