/*
 * Lower-body running part that applies stick velocity and switches between full-body and
 * lower-body-only actions, depending on fighting posture, the upper part's name and long shoot
 * actions. Init starts the MOVE addon, and End returns the addon to IDLE unless a skill addon is
 * active. When the stick is released, Input_moveEnd picks the idle path so that a shoot or gun
 * change on the upper body is not interrupted.
 */
using UnityEngine;
using Spine;

public class ActionPartDown_move : ActionPartDown
{
	public ActionPartDown_move(ActionPartControl_down _actionPartControl)
		: base(_actionPartControl)
	{
	
	}

	public override void Init(string _name)
	{
		base.Init(_name);

		// The MOVE addon is started only when GetKey returns a non-empty key for it.
		string key = roleProxy.addonsActionInfo.GetKey(ActionAddonName.MOVE);
		if (key != string.Empty)
		{
			roleProxy.addonControl.doAction(ActionAddonName.MOVE);
		}
	}


	public override void CheckMove(float cx, float cz)
	{
		isPressMove = true;
		// Unlike the idle part, the control checks come before CheckMoveEnd, so a role that is out
		// of control does not register a move end here.
		if (!roleProxy.isInControl)
			return;

		if (!roleProxy.isMoveable)
			return;

		if (CheckMoveEnd(cx, cz))
			return;

		float speedRatio = roleProxy.speedRatio;
		float moveX = v_move * cx * speedRatio;
		float moveZ = v_move * cz * speedRatio;
		string addonActionName = roleProxy.addonControl.actionName;

		if (roleProxy.isInFightingPosture)
		{
			// In fighting posture, speed is v_moveAttack × stick, without speedRatio, and facing
			// never flips; direction relative to dirX picks moveForward or moveBack.
			moveX = roleProxy.v_moveAttack * cx;
			moveZ = roleProxy.v_moveAttack * cz;

			moveControl.SetSpeed1(moveX, moveZ);

			if (moveX > 0 && roleProxy.dirX == 1 || moveX < 0 && roleProxy.dirX == -1)
			{
				actionControl.doAction("moveForward");
			}
			else if (moveX < 0 && roleProxy.dirX == 1 || moveX > 0 && roleProxy.dirX == -1)
			{
				actionControl.doAction("moveBack");
			}
		}
		else if (actionPartUp.name == "changeGun")
		{
			moveControl.SetSpeed1(moveX, moveZ);

			// During a gun change, the role turns to face the stick unless the current action is a
			// long one.
			if (moveX < 0 && roleProxy.dirX == 1 || moveX > 0 && roleProxy.dirX == -1)
			{
				if(!isLongAction)
				roleProxy.reverseDir();
			}
		}
		else
		{
			// The cast relies on the upper part being an ActionPartUp_shoot whenever IsShootAction
			// holds. Segment 3 of the shoot state is excluded from moving attacks.
			if (IsShootAction && isLongAction && (actionPartUp as ActionPartUp_shoot).shootState.seg != 3)
			{
				moveControl.SetSpeed1(moveX, moveZ);
				actionPartControl_down.ChangeAction("moveAttack");

				// Moving against facing replaces the moveAttack just set with moveAttackBack in
				// the same call.
				if (moveX < 0 && roleProxy.dirX == 1 || moveX > 0 && roleProxy.dirX == -1)
				{
					moveControl.SetSpeed1(moveX, moveZ);
					actionPartControl_down.ChangeAction("moveAttackBack");
				}

			}
			else
			{
				moveControl.SetSpeed1(moveX, moveZ);

				// Without a long shot, a reversed stick flips facing and reissues the full "move"
				// action.
				if (moveX < 0 && roleProxy.dirX == 1 || moveX > 0 && roleProxy.dirX == -1)
				{
					roleProxy.reverseDir();
					actionControl.doAction("move");
				}
			}
		}
	}

	public override void CheckShootMove()
	{
	}

	protected override void Input_moveEnd()
	{
		// With a shoot or changeGun upper part, only the lower part goes idle; otherwise the whole
		// role does. In both cases velocity is zeroed afterwards.
		if(actionPartUp.name != "shoot" && actionPartUp.name != "changeGun")
			actionControl.doAction("idle");
		else
			actionPartControl_down.ChangeAction("idle");
		moveControl.SetSpeed1(0,0);
	}

	public override void End()
	{
		base.End();

		// A running skill addon is left alone; any other addon is reset to IDLE.
		if (roleProxy.addonControl.actionName != ActionAddonName.SKILL)
		{
			roleProxy.addonControl.doAction(ActionAddonName.IDLE);
		}
	}
}
