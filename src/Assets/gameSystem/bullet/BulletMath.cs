/*
 * Angle-conversion constants, plus a bounce helper that scales a speed by 0.9, so a speed of 10
 * becomes 9.
 */
namespace Assets.gameSystem.bullet
{
	public class BulletMath
	{
		public const float Rad2Deg = 57.295776f;
		public const float Deg2Rad = 0.017453292f;

		public BulletMath()
		{
		}

		public static float Bounce (float _speed)
		{
			return _speed * 0.9f;
		}
	}
}
