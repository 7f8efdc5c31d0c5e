/// <summary>
/// The phases of a final attack, in order.
/// </summary>
public enum FinalAttackStage
{
    loading,
    sliding,
    recovering,
    playing
}
