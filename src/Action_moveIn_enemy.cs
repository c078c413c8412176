/*
 * Enemy entrance action: it plays the one-shot "start" animation and begins the move-in movement.
 */
using UnityEngine;
using Spine;

/// <summary>
/// 角色进场行动
/// </summary>
public class Action_moveIn_enemy : ActionEnemy
{
    public Action_moveIn_enemy()
	{

	}

	public override void Start(ActionInfo actionInfo)
	{
        animationName = actionInfo.actionName;

        spineState = setActionDown("start", 0, false);
        moveControl.Start(MoveControl.MOVE_IN);
    }
}
