/// <summary>
/// The battle field's shared state: gameSpeed is the speed the battle runs at (1 is normal, less
/// is slowed), answered to "getGameSpeed".
/// </summary>
public class DataCenter
{
    public float gameSpeed = 1f;
}
