/// <summary>
/// Constants of the screens: UI_SCALE is the scale of the item tip panel (1 = as laid out).
/// </summary>
public static class GameConstant
{
    public static float UI_SCALE = 1f;
}
