/// <summary>
/// Names of role states kept by RoleStateManager that are used from several places.
/// </summary>
public class RoleStates
{
	public const string FREEZING = "freezing";
}
