/// <summary>
/// Numbers of the config tables that modules read by name.
/// </summary>
public enum SystemData
{
    activity = 0,
    loadingTips = 34,
    recharge = 55,
    vip = 73,
}
