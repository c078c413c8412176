/*
 * Charge-up phase before firing. For power-shooting animation types, the charge ratio d_time /
 * fireStartTime drives the power bar. Without accumulate data, the shot fires once fireStartTime
 * passes, or ends if a power gun's input is released. With accumulate data, holding input steps
 * through charge phases, each one swapping the weapon charge effect, and release fires or ends
 * depending on shootActionState.
 */
using UnityEngine;

public class ShootState_prepare : ShootState
{
	public ShootState_prepare(ShootStateManager _shootStateManager):base(_shootStateManager)
	{
		name=STATE_PREPARE;
	}
	protected float _rate;
	protected EffectController accumulateEff;
	public override void Init()
	{
		base.Init();
		_rate=0;
		gun.gunControl.roleProxy.roleEventManager.DispatchEvent("startShoot");
		AccumulateData data=action.roleProxy.combatant.useWeapon.accumulateData;
		if(data!=null){
			data.phase=0;
		}
	}
	public override void Update()
	{
		base.Update();
		string gun_actionType=action.roleProxy.gunControl.useGun.weaponData.animationType;
		bool isPowerShooting=gun_actionType=="2_3" || gun_actionType=="3_1"  || gun_actionType=="3_2" ;
		bool isInput=action.roleProxy.roleInfo.isInputShoot;
		AccumulateData data=action.roleProxy.combatant.useWeapon.accumulateData;
		if(isPowerShooting){
			// fireStartTime 0.5 and d_time 0.25 give _rate 0.5. The bar is set directly only when
			// no accumulate data exists.
			_rate=d_time/action.fireStartTime;
			if(data==null){
				action.roleProxy.combatant.GunPowerBar.Value=_rate;
			}
		}
		if(data==null){
			if(!isInput && isPowerShooting){
				action.ShootEnd();
				action.roleProxy.combatant.GunPowerBar.Hide();
				return;
			}
			if(d_time>=action.fireStartTime){
			    action.ShootFire();
				action.roleProxy.combatant.GunPowerBar.Hide();
			}
		}else{
			// On release, a positive shootActionState fires, a negative one ends the shot and zero
			// does nothing this frame.
			if(!isInput){
				if(action.shootActionState>0){
					if(accumulateEff!=null){
						accumulateEff.Dispose();
					}
					action.ShootFire();
					action.roleProxy.combatant.GunPowerBar.Hide();
				}else if(action.shootActionState<0){
					action.ShootEnd();
					action.roleProxy.combatant.GunPowerBar.Hide();
				}
				return;
			}else{
				int oldPhase=data.phase;
				int oldEffId=data.currentEffectID;
				// The first charge effect is spawned only once, at phase 0, while none is showing.
				if (data.phase==0 && action.shootActionState>0 && data.currentEffectID>0  && accumulateEff==null)
				{
					accumulateEff=action.roleProxy.combatant.AddEffect_weapon(oldEffId,"fire_1",action.roleProxy.dirX,-1);
				}
				// UpdateTime gets the accumulated state time. A phase increase shows a text popup,
				// replaces the effect with the new phase's one, and fires automatically once the
				// last phase is reached if autoShootWhenMax is set.
				data.UpdateTime(_time);
				if(data.phase>oldPhase){
					action.roleProxy.combatant.ShowText("威力提升");
					if(accumulateEff!=null){
						accumulateEff.Dispose();
						accumulateEff=null;
					}
					oldEffId=data.currentEffectID;
					if(data.currentEffectID>0){
						accumulateEff=action.roleProxy.combatant.AddEffect_weapon(oldEffId,"fire_1",action.roleProxy.dirX,-1);
					}
					if(data.phase>=data.length && data.autoShootWhenMax){
						action.ShootFire();
						action.roleProxy.combatant.GunPowerBar.Hide();
					}
				}
			}

		}

	}

	/// <summary>
	/// Leaving the phase always hides the bar and disposes any charge effect, so neither stays on
	/// screen after the phase.
	/// </summary>
	public override void End()
	{
		action.roleProxy.combatant.GunPowerBar.Hide();
		if(accumulateEff!=null){
			accumulateEff.Dispose();
			accumulateEff=null;
		}
		base.End();
	}
}
