/*
 * Final phase; entering it calls ShootEnd on the owning shoot action.
 */
using UnityEngine;

public class ShootState_end : ShootState
{
 
	public ShootState_end(ShootStateManager _shootStateManager):base(_shootStateManager)
	{
		name=STATE_END;
	}
	public override void Init()
	{
		base.Init();
		action.ShootEnd();
	}

}
