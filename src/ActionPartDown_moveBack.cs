/*
 * Backward walk in fighting posture. It reuses moveForward's move-end handling but plays
 * "moveAttackB_d" and hands control back to moveAttack once the stick points along the facing
 * direction.
 */
using UnityEngine;

public class ActionPartDown_moveBack : ActionPartDown_moveForward
{
	public ActionPartDown_moveBack(ActionPartControl_down _actionPartControl)
		: base(_actionPartControl)
	{
		
	}


	protected override string shootAction_d
	{
		get { return "moveAttackB_d"; }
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

		// Out of fighting posture, the role flips facing and switches to the full "move" action.
		if (!roleProxy.isInFightingPosture)
		{
			roleProxy.reverseDir();
			actionControl.doAction("move");
		}
		else
		{
			if (moveX > 0 && roleProxy.dirX == 1 || moveX < 0 && roleProxy.dirX == -1)
			{
				actionPartControl_down.ChangeAction("moveAttack");
			}
		}
	}
}
