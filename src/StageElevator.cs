/// <summary>
/// The lit stage that GModeStandard lowers for each refrain; it lights and registers as a Stage.
/// </summary>
public class StageElevator : Stage
{
}
