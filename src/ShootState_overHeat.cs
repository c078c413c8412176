/*
 * Phase named STATE_OVER_HEAT that only counts elapsed time.
 */
using UnityEngine;

public class ShootState_overHeat : ShootState
{
	public ShootState_overHeat(ShootStateManager _shootStateManager):base(_shootStateManager)
	{
		name=STATE_OVER_HEAT;
	}
	public override void Update()
	{
		base.Update();
	}
}
