/// <summary>
/// Integer codes for bullet kinds, matched against the type field of bullet data when the pool
/// chooses which bullet component to add to a new instance.
/// </summary>
public class BulletType
{
    public const int Normal = 1;
    public const int Laser = 2;
    public const int Shotgun = 3;
    public const int Grenade = 4;
    public const int Missile = 5;
    public const int Ray = 6;
    public const int CannonBall = 7;
    public const int Landmine = 8;
    public const int Sustain = 9;
    public const int CloseCombat = 10;
    public const int Movie = 11;
    public const int Trap = 12;
    public const int Effect = 13;
    public const int MovieLoop = 14;
}
