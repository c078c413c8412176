/// <summary>
/// Table numbers of FileDataManager for the effect manager.
/// </summary>
public static class DATA_TYPE
{
    public const int DATA_TYPE_EFFECT = 18;
}
