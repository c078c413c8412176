/// <summary>
/// Table numbers of FileDataManager for the girls' screen.
/// </summary>
public static class DATA_GROUP
{
    public const int SUPPORT = 69;
}
