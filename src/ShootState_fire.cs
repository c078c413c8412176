/*
 * Firing phase: entry clears buffered input and adds heat. After shootRate seconds it repeats on
 * held or buffered input if the gun isn't overheated, and otherwise moves to wait.
 */
using UnityEngine;

public class ShootState_fire : ShootState
{
	
	public ShootState_fire(ShootStateManager _shootStateManager):base(_shootStateManager)
	{
		name=STATE_FIRE;
	}
	public override void Init()
	{
		base.Init();
		hasPreInput=false;
		gun.heatControl.HeatIncrease();
	}
	public override void Update()
	{
		base.Update();
		if(gun.isAuto){
			//auto gun
			if(d_time>=gun.shootRate){
				if(action.isInputShoot || hasPreInput){
					if(!isOverHeat){
						shootStateManager.ChangeState(STATE_REPEAT);
					}else{
						shootStateManager.ChangeState(STATE_WAIT);
					}
				}else{
					shootStateManager.ChangeState(STATE_WAIT);
				}
			}	
		}else{
			//button gun
			if(d_time>=gun.shootRate){
				if(hasPreInput){
					hasPreInput=false;
					if(!isOverHeat){
						shootStateManager.ChangeState(STATE_REPEAT);
					}
				}else{
					shootStateManager.ChangeState(STATE_WAIT);
				}
			}
		}
	}
}
