/*
 * Enemy idle action: unless the role is dead, it plays the looping idle animation with the given
 * tween time at normal speed.
 */
using UnityEngine;
using Spine;

/// <summary>
///待机动作
/// </summary>
public class Action_idle_enemy : Action_idle
{
    public Action_idle_enemy()
	{
		
	}

    public override void Start(ActionInfo actionInfo)
	{
        animationName = actionInfo.actionName;
        if (roleProxy.isDead) return;

        spineState = setActionDown(STATE_IDLE, tweenTime, true);
        spineState.TimeScale = 1;
        AddEvent();
    }        
}
