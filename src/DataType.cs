/// <summary>
/// Table numbers of FileDataManager for buffs and role actions.
/// </summary>
public enum DataType
{
    BUFF = 6,
    ROLE_ACTION = 59,
}
