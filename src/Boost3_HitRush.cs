/// <summary>
/// The hit-rush boost: cast and stopped as the smart boost is (its skill row's script and action,
/// gated by the role's boost gauge).
/// </summary>
public class Boost3_HitRush : Boost2_Smart
{
}
