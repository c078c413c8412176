/*
 * A horizontal shot that holds the Z rotation captured after base Init. InitUnusualData zeroes
 * bulletInfo's rotation before the base setup, and the constructor clears isMultipleTarget. Each
 * Fly adds SpeedX·dt to X after base.Fly, then reapplies the saved angle.
 */
using UnityEngine;

namespace Assets.gameSystem.bullet
{
	public class HandGunBullet : BaseBullet
	{
		private float rotaZ = 0;

		public HandGunBullet()
		{
			isMultipleTarget = false;
		}

		public override void Init(CommandChannel channel, BulletInfo bulletInfo = null)
		{
			base.Init(channel, bulletInfo);
			rotaZ = bulletView.RotationZ;
		}

		protected override void InitUnusualData(BulletInfo bulletInfo)
		{
			bulletInfo.SetRotation(0, 0, 0);
			base.InitUnusualData(bulletInfo);
		}

		public override void Fly(float _flyTime)
		{
			base.Fly(_flyTime);
			bulletView.X += _flyTime * bulletInfo.SpeedX;
			SetRotation(rotaZ);
		}
	}
}
