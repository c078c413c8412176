/*
 * A constant-velocity bullet: each Fly runs base.Fly, then adds SpeedX·dt to X and SpeedY·dt to Y
 * on the view.
 */
using UnityEngine;

namespace Assets.gameSystem.bullet
{
	public class SustainBullet : BaseBullet
	{
		public SustainBullet()
		{
		}

		public override void Init (CommandChannel channel, BulletInfo bulletInfo = null)
		{
			base.Init (channel, bulletInfo);
		}
		
		public override void Fly(float _flyTime)
		{
			base.Fly(_flyTime);
			bulletView.X += _flyTime * bulletInfo.SpeedX;
			bulletView.Y += _flyTime * bulletInfo.SpeedY;
		}
	}
}
