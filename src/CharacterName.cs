/// <summary>
/// The fighters. Negative values cast from int are dialogue placeholders, so every named fighter
/// is zero or above. The names are also localization keys ("_pres", "_story").
/// </summary>
public enum CharacterName
{
    LadyMetal = 0,
    MichaelStoner = 1,
    ThrashAustin = 2,
    AlexFolk = 3,
    RollingTon = 4,
    EpicNico = 5,
    VegardDoom = 6,
    SteppenJoe = 7,
    AliceBelmont = 8,
    TylerCoats = 9,
    Unknown = 10
}
