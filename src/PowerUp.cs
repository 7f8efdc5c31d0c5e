/// <summary>
/// Names the power-up a Consumable grants. It is a class, not an enum, so a fighter can hold none
/// (null).
/// </summary>
public class PowerUp
{
    public static readonly PowerUp unknown = new PowerUp("unknown");
    public static readonly PowerUp spaceCake = new PowerUp("spaceCake");

    private readonly string name;

    private PowerUp(string name)
    {
        this.name = name;
    }

    public override string ToString()
    {
        return name;
    }
}
