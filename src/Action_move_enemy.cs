/*
 * Enemy basic move: it plays the named move animation looping with a 0.3 blend, and each frame
 * slows playback to the role's speed ratio.
 */
using UnityEngine;
using Spine;

/// <summary>
///基础移动
/// </summary>
public class Action_move_enemy : Action_move
{
    public Action_move_enemy()
	{

	}

	public override void Start(ActionInfo actionInfo)
	{
        animationName = actionInfo.actionName;
        if (roleProxy.isDead) return;

        spineState = setActionDown2(actionInfo.actionName, 0.3f, true);
        AddEvent();
    }
	//速度修正
	public override void Update () 
	{
		base.Update ();

		float rate = roleProxy.speedRatio;
		// Ratios of 1 or more are ignored, so 0.5 halves animation speed but 1.5 does not raise
		// it.
		if (spineState != null && rate < 1)
		{
			spineState.TimeScale = rate;
		}
	}
}
