/// <summary>
/// How a story task ends (EventData.endType): by winning the battle of a level, or by finishing
/// a guide. endData holds the level id or the guide id.
/// </summary>
public enum ConditionType
{
    battle = 1,
    guide = 2,
}
