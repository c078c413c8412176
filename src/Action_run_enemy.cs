/*
 * Enemy run action: unless the role is dead, it plays the named animation looping with a 0.3
 * blend.
 */
using UnityEngine;
using Spine;


public class Action_run_enemy : Action_move
{

    public Action_run_enemy()
	{

	}

	public override void Start(ActionInfo actionInfo)
	{
        animationName = actionInfo.actionName;

        if (roleProxy.isDead) return;
        setActionDown(actionInfo.actionName, 0.3f, true);
    }

}
