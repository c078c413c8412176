/*
 * Bullet subclass that adds no behaviour of its own: Init only runs the base setup, and Fly is
 * empty.
 */
using UnityEngine;
using Assets.gameSystem.bullet;

namespace Assets.gameSystem.bullet
{
	public class CloseCombatBullet : BaseBullet
	{
		public CloseCombatBullet()
		{
		}

		public override void Init(CommandChannel channel, BulletInfo bulletInfo = null)
		{
			base.Init(channel, bulletInfo);

			if(bulletInfo == null)
			{
				return;
			}
		}

		public override void Fly(float _flyTime){}
	}
}
