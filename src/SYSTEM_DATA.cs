/// <summary>
/// Table numbers of FileDataManager for the enemies' bullets.
/// </summary>
public enum SYSTEM_DATA
{
    BULLE_DATA = 7,
    EFFECT_DATA = 18,
}
