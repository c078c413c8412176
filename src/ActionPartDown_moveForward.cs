/*
 * Forward walk in fighting posture built on moveAttack. When the stick reverses, the lower part
 * switches to moveBack, and out of posture it becomes a full "move"; releasing the stick idles
 * only the lower part.
 */
using UnityEngine;

public class ActionPartDown_moveForward : ActionPartDown_moveAttack
{
	public ActionPartDown_moveForward(ActionPartControl_down _actionPartControl)
		: base(_actionPartControl)
	{
		
	}

	public override void CheckMove(float cx, float cz)
	{
		isPressMove = true;

		if (!roleProxy.isInControl)
			return;

		if (!roleProxy.isMoveable)
			return;

		if (CheckMoveEnd(cx, cz))
			return;		


		float speedRatio = roleProxy.speedRatio;
		float moveX = v_move * cx * speedRatio;
		float moveZ = v_move * cz * speedRatio;

		moveControl.SetSpeed1(moveX, moveZ);

		// Leaving fighting posture switches to a full "move" with no turn, so facing is kept.
		if (!roleProxy.isInFightingPosture)
		{
			actionControl.doAction("move");
		}
		else
		{
			if (moveX < 0 && roleProxy.dirX == 1 || moveX > 0 && roleProxy.dirX == -1)
			{
				actionPartControl_down.ChangeAction("moveBack");
			}
		}
	}

	protected override void Input_moveEnd()
	{
		// The idle animation name comes from shootActionID1, the same "idle_" name the shoot
		// part's Init uses. Example: ID 2 gives "idle_2".
		string action = "idle_" + actionControl.shootActionID1;
		actionPartControl_down.ChangeAction("idle", action);
		moveControl.SetSpeed1(0, 0);
	}


}
