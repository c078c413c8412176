/*
 * A bullet that acts through Excute instead of moving, since Fly is empty. Excute runs a
 * RestoreLifeEffect on the target with extraDamage and ratioDamage/100, so a ratioDamage of 50
 * gives 0.5. When buffID is above 0, it also runs a CreateBuffEffect keyed "buff_bullet_" plus the
 * bullet data id. Init sets TriggerType to 1.
 */
using Assets.gameSystem.bullet;
using UnityEngine;

namespace Assets.gameSystem.bullet
{
	public class EffectBullet : BaseBullet
	{
		public EffectBullet()
		{
		}

		public override void Init(CommandChannel channel, BulletInfo bulletInfo = null)
		{
			base.Init(channel, bulletInfo);
			BulletBehaviour bb = DisplayObject.GetComponent<BulletBehaviour>();
			bb.TriggerType = 1;
		}

		public 	virtual void Excute(CommandChannel channel, Combatant targetCombatant)
		{
			//触发子弹效果
			BulletData data = bulletInfo.bulletData;
			new RestoreLifeEffect(null, targetCombatant.roleProxy, data.extraDamage, data.ratioDamage / 100f).Execute().Destroy(true);

			if(data.buffID>0){
				string buffKey = "buff_bullet_" + data.id.ToString();
				new CreateBuffEffect(channel, null, targetCombatant.roleProxy, data.buffID, data.buffDuration, buffKey, 100).Execute().Destroy(true);
			}
		}

		public override void Fly(float _flyTime){}
	}
}
