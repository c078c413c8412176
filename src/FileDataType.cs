/// <summary>
/// Table numbers of FileDataManager for the skills' bullets and effects.
/// </summary>
public enum FileDataType
{
    BULLET = 7,
    BULLETGROUP = 8,
    EFFECT = 18,
    ROLE = 58,
}
