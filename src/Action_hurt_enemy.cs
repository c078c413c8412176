/*
 * Enemy hurt action: it reports itself as hurt and plays the non-looping "hit" animation with no
 * blend at normal speed, with events attached.
 */
using UnityEngine;
using Spine;

/// <summary>
///受伤
/// </summary>
public class Action_hurt_enemy : Action_hurt
{
    public Action_hurt_enemy()
	{
		
	}

    public override bool isHurt
    {
        get
        {
            return true;
        }
    }

	public override void Start(ActionInfo actionInfo)
	{
        animationName = actionInfo.actionName;

        spineState = setActionDown("hit", 0, false);
        AddEvent();
        spineState.TimeScale = 1;
	}
}
