/// <summary>
/// Two note kinds with fixed values: standard is 0, longnote 1.
/// </summary>
public enum NoteType
{
    standard = 0,
    longnote = 1
}
