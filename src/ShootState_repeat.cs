/*
 * Phase that triggers another shot through DoShootRepeat as soon as it is entered.
 */
using UnityEngine;

public class ShootState_repeat : ShootState
{

	public ShootState_repeat(ShootStateManager _shootStateManager):base(_shootStateManager)
	{
		name=STATE_REPEAT;
	}
	public override void Init()
	{
		base.Init();
		action.DoShootRepeat();
	}
}
