/*
 * A bullet that stays in place, since Fly is empty. LockTargetRole moves a combatant to the trap's
 * local position unless its state manager reports "endure". Init sets TriggerType to 1 and clears
 * dispearOnBecameInvisible.
 */
using UnityEngine;

namespace Assets.gameSystem.bullet
{
	public class TrapBullet : BaseBullet
	{
		public TrapBullet()
		{
		}

		public override void Init(CommandChannel channel, BulletInfo bulletInfo = null)
		{
			base.Init (channel,bulletInfo);
			BulletBehaviour bb = DisplayObject.GetComponent<BulletBehaviour>();
			bb.TriggerType = 1;
			dispearOnBecameInvisible = false;
		}

		public void LockTargetRole(Combatant _hitCombatant)
		{
			if(_hitCombatant.roleProxy.roleStateManager.GetState("endure")){
				return;
			}

			Vector3 pos = DisplayObject.transform.localPosition;
			// Uses localPosition, and sets the combatant's position in absolute terms through
			// SetPos_abs.
			_hitCombatant.roleProxy.moveControl.SetPos_abs(pos.x, pos.y, pos.z);
		}

		public override void Fly(float _flyTime)
		{
		}
	}
}
