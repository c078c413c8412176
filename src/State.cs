/// <summary>
/// The phases of a running skill (Skill._state).
/// </summary>
public class State
{
	public const int NONE = 0;

	public const int CAST = 1;

	public const int END = 2;
}
