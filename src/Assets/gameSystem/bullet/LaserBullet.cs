/*
 * A horizontal bullet that adds SpeedX·dt to X after base.Fly, then reapplies the Z rotation
 * captured at Init on each frame. The constructor clears loop.
 */
using UnityEngine;

namespace Assets.gameSystem.bullet
{
	public class LaserBullet : BaseBullet
	{
		private float rotaZ;

		public LaserBullet()
		{
			loop = false;
		}

		public override void Init(CommandChannel channel, BulletInfo bulletInfo = null)
		{
			base.Init(channel, bulletInfo);
			rotaZ = bulletView.RotationZ;
		}

		public override void Fly(float _flyTime)
		{
			base.Fly(_flyTime);
			bulletView.X += _flyTime * bulletInfo.SpeedX;
			SetRotation(rotaZ);
		}
	}
}
