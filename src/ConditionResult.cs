/// <summary>
/// One mission condition at the end of a battle: its text and whether it was met.
/// </summary>
public class ConditionResult
{
    public string Description;
    public bool IsCompleted;
}
