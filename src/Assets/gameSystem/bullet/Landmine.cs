/*
 * A bullet whose Fly does nothing, so Fly never moves it. Init resets land, clears
 * dispearOnBecameInvisible, turns off HurtEnabled, and sets both TriggerType and pzBoomDiff to 1
 * on its BulletBehaviour.
 */
using UnityEngine;
using Assets.gameSystem.bullet;

namespace Assets.gameSystem.bullet
{
	public class Landmine : BaseBullet
	{
		public bool land;

		public Landmine ()
		{
		}

		public override void Init (CommandChannel channel, BulletInfo bulletInfo = null)
		{
			base.Init (channel, bulletInfo);
			land = false;
			dispearOnBecameInvisible = false;
			BulletBehaviour behaviour = DisplayObject.GetComponent<BulletBehaviour>();
			behaviour.HurtEnabled = false;
			behaviour.TriggerType = 1;
			behaviour.pzBoomDiff = 1;
		}

		public override void Fly(float _flyTime)
		{

		}
	}
}
