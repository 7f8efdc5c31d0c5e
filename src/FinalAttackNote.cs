/// <summary>
/// The values index the up, down, left and right note sprites.
/// </summary>
public enum FinalAttackNote
{
    note_UP = 0,
    note_DOWN = 1,
    note_LEFT = 2,
    note_RIGHT = 3
}
