/// <summary>
/// Identifies the power-up a Consumable grants. It is a class, not an enum, so a fighter can
/// hold none (null).
/// </summary>
public class PowerUp
{
    public static readonly PowerUp unknown = new PowerUp();
    public static readonly PowerUp spaceCake = new PowerUp();
}
