/*
 * Holds a bullet ID, a count and an angle; Clone returns a separate instance with all three fields
 * copied.
 */
namespace Assets.gameSystem.bullet
{
	public class ClusterBulletData
	{
		public int BulletID;
		public int BulletCount;
		public float Angle;

		public ClusterBulletData()
		{
		}

		public ClusterBulletData Clone()
		{
			return new ClusterBulletData{
				BulletID = BulletID,
				BulletCount = BulletCount,
				Angle = Angle
			};
		}
	}
}
