/// <summary>
/// Table numbers of FileDataManager for the system texts.
/// </summary>
public enum GameSys
{
    errorcode = 20,
}
