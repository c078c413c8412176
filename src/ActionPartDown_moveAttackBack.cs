/*
 * Backward walking-while-shooting part. Its stick handling depends on the "opchange" PlayerPrefs
 * setting (1, 2 or 3), which decides whether and when the role turns around. It falls back to
 * moveAttack once the stick points along the facing direction.
 */
using UnityEngine;
using GameData.Item.Weapon;

public class ActionPartDown_moveAttackBack : ActionPartDown_moveAttack
{
	public ActionPartDown_moveAttackBack(ActionPartControl_down _actionPartControl)
		: base(_actionPartControl)
	{
		
	}


	protected override string shootAction_d
	{
		get { return "moveAttackB_d"; }
	}

	protected override void InitAction()
	{
		// Fast mode runs at 70% of v_move. Unlike the base class, the looping "moveAttackB_d"
		// animation plays in both modes.
		if (isFastMove)
		{
			v_move = roleProxy.v_move * 0.7f;
		}
		else
		{
			v_move = roleProxy.v_moveAttack;
		}
		setAction(shootAction_d, 0.1f, true);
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

		// For any "opchange" value other than 1, 2 or 3, including the 0 GetInt returns for a
		// missing key, only the velocity is set.
		if (PlayerPrefs.GetInt("opchange") == 1)
		{
			// In every mode, an ActionPartUp_shoot upper part with shoot segment above 2 ends the
			// attack walk with a full "move".
			if (actionPartUp is ActionPartUp_shoot && (actionPartUp as ActionPartUp_shoot).shootState.seg > 2)
			{
				actionControl.doAction("move");
			}
			else
			{
				// Mode 1 never turns the role; it only returns to moveAttack when the stick points
				// along the facing direction.
				if (moveX > 0 && roleProxy.dirX == 1 || moveX < 0 && roleProxy.dirX == -1)
				{
					actionPartControl_down.ChangeAction("moveAttack");
				}
			}
		}
		else if (PlayerPrefs.GetInt("opchange") == 2)
		{
			if (actionPartUp is ActionPartUp_shoot && (actionPartUp as ActionPartUp_shoot).shootState.seg > 2)
			{
				actionControl.doAction("move");
			}
			else
			{
				if (moveX > 0 && roleProxy.dirX == 1 || moveX < 0 && roleProxy.dirX == -1)
				{
					actionPartControl_down.ChangeAction("moveAttack");
				}
				else if (MoveController.absPosX < -0.99f && roleProxy.dirX == 1 || MoveController.absPosX > 0.99f && roleProxy.dirX == -1)
				{
					roleProxy.reverseDir();
					actionPartControl_down.ChangeAction("moveAttack");
				}
			}
		}
		else if (PlayerPrefs.GetInt("opchange") == 3)
		{
			if (actionPartUp is ActionPartUp_shoot && (actionPartUp as ActionPartUp_shoot).shootState.seg > 2)
			{
				actionControl.doAction("move");
			}
			else
			{
				if (moveX > 0 && roleProxy.dirX == 1 || moveX < 0 && roleProxy.dirX == -1)
				{
					actionPartControl_down.ChangeAction("moveAttack");
				}
				else if (MoveController.absPosX < -0.01f && roleProxy.dirX == 1 || MoveController.absPosX > 0.01f && roleProxy.dirX == -1)
				{
					roleProxy.reverseDir();
					actionPartControl_down.ChangeAction("moveAttack");
				}
			}
		}


	}

}
