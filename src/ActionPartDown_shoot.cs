/*
 * Lower-body part shown while firing. It plays the current gun's shooting animation and switches
 * the lower body to moveAttack or moveAttackBack when the stick moves. Start, DoShootAction and
 * DoShootRepeat share spineState: Start stores the entry that DoShootRepeat rewinds.
 */
using UnityEngine;
using Weapon;
using GameData.Item.Weapon;
using ActionSeg;
using Spine;

public class ActionPartDown_shoot : ActionPartDown
{
	public ActionPartDown_shoot(ActionPartControl_down _actionPartControl)
		: base(_actionPartControl)
	{
		
	}

	/// <summary>
	/// 每次换了枪都会重新指向，播放对了的动画
	/// </summary>
	public Gun gun
	{
		get { return roleProxy.gunControl.useGun; }
	}

	public override void Init(string name)
	{
		base.Init(name);

		string action = "idle_" + actionControl.shootActionID1;

		setAction(action, 0f, true);
	}

	public override void CheckMove(float cx, float cz)
	{
		// No isInControl or isMoveable checks are made here, unlike the moving parts.
		isPressMove = true;

		if (CheckMoveEnd(cx, cz))
			return;

		float speedRatio = roleProxy.speedRatio;
		float moveX = v_move * cx * speedRatio;
		float moveZ = v_move * cz * speedRatio;


		moveControl.SetSpeed1(moveX, moveZ);


		// Stick along the facing direction switches to moveAttack.
		if (moveX > 0 && roleProxy.dirX == 1 || moveX < 0 && roleProxy.dirX == -1)
		{
			actionPartControl_down.ChangeAction("moveAttack");
		}
		else
		{
			// Turn checks only apply out of fighting posture; in posture a reversed stick always
			// leads to the backward attack walk.
			if (!roleProxy.isInFightingPosture)
				if (CheckMoveTurn() || CheckMoveTurn2())
				{
					actionControl.doAction("move");
					return;
				}

			// Returns early when the current lower part is already a moveAttackBack, or a subclass
			// of it.
			if (actionPartControl_down.actionPartDown is ActionPartDown_moveAttackBack)
			{
				return;
			}

			actionPartControl_down.ChangeAction("moveAttackBack");

		}
	}
	/// <summary>
	/// 射击动画
	/// </summary>
	public override void Start()
	{
		DoShootAction();
	}
	/// <summary>
	/// 按武器配置选择播放的射击动画
	/// </summary>
	public virtual void DoShootAction()
	{
		// When the weapon's upAnimation is not empty, the weapon's own downAnimation is played
		// through setAction2; otherwise the generic shootAction is played without looping.
		if (gun.weaponData.upAnimation != "")
		{
			spineState = setAction2(gun.weaponData.downAnimation, actionRole.tweenTime, false);
		}
		else
		{
			spineState = setAction(shootAction, actionRole.tweenTime, false);
		}
	}
	/// <summary>
	/// 重播
	/// </summary>
	public virtual void DoShootRepeat()
	{
		// Rewinds track 0 to time 0 to replay the shot. spineState must already be set by
		// DoShootAction, and nothing happens if the track has no entry.
		TrackEntry trackEntry = spineState.GetCurrent(0);
		if (trackEntry != null)
		{
			trackEntry.time = 0;
		}
	}
	/// <summary>
	/// 射击打断
	/// </summary>
	public override void CheckShootMove()
	{
		// A shot during shoot-move replays the animation through Start.
		Start();
	}
	

}
