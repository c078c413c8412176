/*
 * Lower-body action part for standing still, which turns stick input into velocity and a follow-up
 * action. CheckMove picks that action from the addon action, the upper-body part's name and
 * whether a shot is in progress.
 */
using UnityEngine;

public class ActionPartDown_idle : ActionPartDown
{
	public ActionPartDown_idle(ActionPartControl_down _actionPartControl)
		: base(_actionPartControl)
	{
	
	}

	public override void Init(string _name)
	{
		base.Init(_name);
	}

	/// <summary>
	/// Move end is tested before the control and moveable checks, so releasing the stick is handled
	/// even while the role is out of control.
	/// </summary>
	public override void CheckMove(float cx, float cz)
	{
		isPressMove = true;

		if (CheckMoveEnd(cx, cz))
			return;

		if (!roleProxy.isInControl)
			return;

		if (!roleProxy.isMoveable)
			return;


		// Normal speed is v_move × stick × speedRatio; for example, v_move 4, cx 0.5 and
		// speedRatio 1.5 give moveX 3.
		float speedRatio = roleProxy.speedRatio;
		float moveX = v_move * cx * speedRatio;
		float moveZ = v_move * cz * speedRatio;
		string addonActionName = roleProxy.addonControl.actionName;


		if (addonActionName == ActionAddonName.SKILL)
		{
			// During a skill addon, speed is v_moveAttack × stick with no speedRatio.
			moveX = roleProxy.v_moveAttack * cx;
			moveZ = roleProxy.v_moveAttack * cz;

			moveControl.SetSpeed1(moveX, moveZ);

			// A zero moveX matches neither branch, so only the velocity is set. Example: dirX -1
			// and moveX -2 give moveForward.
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
			// While the upper part is "changeGun", only velocity is applied and no action change
			// is made.
			moveControl.SetSpeed1(moveX, moveZ);
		}
		else
		{
			if (IsShootAction)
			{
				moveControl.SetSpeed1(moveX, moveZ);
				
				// Only the lower part switches to moveAttack, so the upper-body shoot keeps
				// running.
				actionPartControl_down.ChangeAction("moveAttack");

				if (IsEnableToTurn)
				{
					if (moveX < 0 && roleProxy.dirX == 1 || moveX > 0 && roleProxy.dirX == -1)
					{
						roleProxy.reverseDir();
					}
				}

			}
			else
			{
				actionControl.doAction("move");
			}

		}

	}

	/// <summary>
	/// A shot that arrives while idle switches the lower part to "shoot".
	/// </summary>
	public override void CheckShootMove()
	{
		actionControl.actionPartControlDown.ChangeAction("shoot");
	}
}
