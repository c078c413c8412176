/*
 * Bullet subclass whose Fly override does nothing, so Fly leaves its position unchanged.
 */
using Assets.gameSystem.bullet;
using UnityEngine;

namespace Assets.gameSystem.bullet
{
	public class RayBullet : BaseBullet
	{
		public RayBullet()
		{
		}
		
		public override void Fly (float _flyTime)
		{
		}
	}
}
