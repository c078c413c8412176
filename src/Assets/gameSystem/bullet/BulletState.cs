/*
 * Integer codes for bullet states, passed to SetState by subclasses such as GrenadeBullet.
 */
namespace Assets.gameSystem.bullet
{
	public class BulletState
	{
		public const int START = 1;
		public const int TEST = 2;
		public const int END = 3;
		public const int TO_BE_REMOVE = 4;
		public const int REMOVE = 10;

		public BulletState()
		{
		}
	}
}
