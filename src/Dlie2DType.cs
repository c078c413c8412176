/// <summary>
/// What brought up ChatMono's last story dialogue: entering the game, changing scene, or any
/// other task event.
/// </summary>
public enum Dlie2DType
{
    entergame,
    changeScene,
    other,
}
