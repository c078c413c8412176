/*
 * A bullet that stays in place, since Fly is empty. After base setup, Init clears isMultipleTarget
 * and sets the BulletBehaviour's DurationFrameNum to 1.
 */
using UnityEngine;

namespace Assets.gameSystem.bullet
{
	public class ShotGunBullet : BaseBullet
	{
		public ShotGunBullet()
		{
		}

		public override void Init(CommandChannel channel, BulletInfo bulletInfo = null)
		{
			base.Init(channel, bulletInfo);
			isMultipleTarget = false;
			GameObject childGo = DisplayObject;
			BulletBehaviour bb = childGo.GetComponent<BulletBehaviour>();
			bb.DurationFrameNum = 1;
		}

		public override void Fly(float _flyTime)
		{

		}
	}
}
