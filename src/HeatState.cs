/// <summary>
/// The states of a gun's heat (HeatControl.ChangeState).
/// </summary>
public class HeatState
{
	public const string STATE_NORMAL = "normal";

	public const string STATE_OVERHEAT = "overheat";
}
