/// <summary>
/// Holds a global static freeze flag. BattleFreezeAll has an empty body.
/// </summary>
public class RunTimeState
{
	public static bool isFreezeAll = false;
	
	public void BattleFreezeAll()
	{

	}
}
