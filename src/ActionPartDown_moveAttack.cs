/*
 * Lower-body part for walking while shooting, with facing locked. InitAction sets speed and
 * animation: a fast mode for role 1 without a long action, otherwise attack speed with a looping
 * shootAction_d. Subclasses override shootAction_d and CheckMove for backward and forward
 * variants.
 */
using UnityEngine;
using System.Collections.Generic;
using GameData.Item.Weapon;

public class ActionPartDown_moveAttack : ActionPartDown
{
	List<int> fastWeaponList = new List<int>();

	public ActionPartDown_moveAttack(ActionPartControl_down _actionPartControl)
		: base(_actionPartControl)
	{
		fastWeaponList.Add(1);
		fastWeaponList.Add(5);

	}

	/// <summary>
	/// Subclasses return their own looping lower-body animation name here.
	/// </summary>
	protected virtual string shootAction_d
	{
		get { return "moveAttackF_d"; }
	}

	public override void Init(string _name)
	{
		base.Init(_name);
		
	}

	/// <summary>
	/// Always false unless the combatant's roleID is 1; for that role it is the inverse of
	/// isLongAction.
	/// </summary>
	public bool isFastMove
	{
		get
		{
			if (roleProxy.combatant.info.roleID != 1)
			{
				return false;
			}

			string animationType = roleProxy.gunControl.useGun.weaponData.animationType; 
		
			return !isLongAction;
		}

	}
	protected override void InitAction()
	{
		string action = shootAction_d;

		if (isFastMove)
		{
			// Fast mode runs at 90% of the role's v_move (5 becomes 4.5) and sets outfit part 0 to
			// "move_d1" instead of shootAction_d.
			v_move = roleProxy.v_move * 0.9f;
			SetOutfitAnimationPart(0, "move_d1", 0.1f);
		}
		else
		{
			v_move = roleProxy.v_moveAttack;
			setAction(action, 0.1f, true);
		}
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


		// While the role is attacking, any changed animation time scale is put back to 1.
		if (spineState != null && roleProxy.isAttack && spineState.TimeScale != 1)
			spineState.TimeScale = 1;

		// Moving toward the facing direction keeps this part. A turn request instead gives up the
		// attack walk for a full "move", and any other case walks backward.
		if (moveX > 0 && roleProxy.dirX == 1 || moveX< 0 && roleProxy.dirX == -1)
		{
		}
		else if (CheckMoveTurn() || CheckMoveTurn2())
		{
			actionControl.doAction("move");
		}
		else
		{
			actionPartControl_down.ChangeAction("moveAttackBack");
		}

	}

	protected override void Input_moveEnd()
	{
		// Only the lower part goes idle, so the upper-body shot is not interrupted.
		actionPartControl_down.ChangeAction("idle");
		moveControl.SetSpeed1(0, 0);
	}

}
