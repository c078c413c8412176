/*
 * Cool-down phase that ends the shot after gun.waitTime seconds. CheckInput can jump straight back
 * to repeat first, when the gun isn't overheated and shootRate is nonzero.
 */
using UnityEngine;

public class ShootState_wait : ShootState
{
	public ShootState_wait(ShootStateManager _shootStateManager):base(_shootStateManager)
	{
		name=STATE_WAIT;
	}
	protected bool isShooted;
	public override void Init()
	{
		base.Init();
	}
	public override bool CheckInput ()
	{
		if(!isOverHeat && action.gun.shootRate!=0){
			shootStateManager.ChangeState(STATE_REPEAT);
			return true;
		}
		return false;
	}

	public override void  Update()
	{
		base.Update();
		if(d_time>=gun.waitTime){
			ShootEnd();
		}
	}
	protected void ShootEnd()
	{
		shootStateManager.ChangeState(STATE_END);
	}
}
