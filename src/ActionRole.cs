/*
 * Base of a role's actions. Init binds the role, ActionControl and MoveControl, and Start resets
 * the clock for each action. Update advances a clock scaled by game speed, passes the movePos bone
 * position to the edge check, and updates the active upper and lower ActionParts read through
 * ActionControl. AddEvent hooks Spine event and completion handlers at most once per animation
 * state; completion raises OnEnd, and "addEffect" events spawn effects.
 */
using System.Collections;
using UnityEngine;

public class ActionRole
{
	public delegate void EndDelegate(ActionRole action);

	public const string STATE_IDLE = "idle";

	public const string STATE_ATTACK = "attack";

	public const string STATE_MOVE = "move";

	public RoleProxy roleProxy;

	public ActionControl actionControl;

	public MoveControl moveControl;

	protected ActionInfo actionInfo;

	public Spine.AnimationState spineState;

	public Spine.AnimationState spineState_down;

	public string state;

	public string actionType;

	public bool isAttack;

	public bool isMove;

	protected bool isComplete;

	protected float _tweenTime;

	protected float _tweenTimeTemp;

	protected float startTime;

	protected float preTime;

	protected float totalTime;

	protected bool isLoop;

	public bool isPressMove;

	protected float _passTime;

	protected Spine.Bone movePosBone;

	protected Vector3 movePosOffset;

	/// <summary>
	/// Keys are AnimationState objects hooked by AddEvent, with value 1 while hooked.
	/// </summary>
	protected Hashtable registeredStates = new Hashtable();

	public event EndDelegate OnEnd;

	public string animationName { get; set; }

	public virtual SkillData SkillData
	{
		get
		{
			return (actionInfo == null) ? null : actionInfo.skillData;
		}
	}

	public virtual float tweenTime
	{
		get
		{
			// Any value of zero or more set here overrides _tweenTime; set a negative value to
			// fall back to it.
			if (_tweenTimeTemp >= 0f)
			{
				return _tweenTimeTemp;
			}
			return _tweenTime;
		}
		set
		{
			_tweenTimeTemp = value;
		}
	}

	public virtual float passTime
	{
		get
		{
			return _passTime;
		}
	}

	public virtual float movePosX
	{
		get
		{
			if (movePosBone != null)
			{
				// The bone's world X is multiplied by the role's scale; the result is 0 when there
				// is no bone.
				return movePosBone.worldX * roleProxy.scale;
			}
			return 0f;
		}
	}

	public virtual float moveWorldX
	{
		get
		{
			if (movePosBone != null)
			{
				return movePosBone.worldX;
			}
			return 0f;
		}
	}

	public virtual bool isHurt
	{
		get
		{
			return false;
		}
	}

	public virtual ActionPartControl_up actionPartControlUp
	{
		get
		{
			return actionControl.actionPartControlUp;
		}
	}

	public virtual ActionPartControl actionPartControlDown
	{
		get
		{
			return actionControl.actionPartControlDown;
		}
	}

	public virtual ActionPart actionPartUp
	{
		get
		{
			return actionPartControlUp.actionPart;
		}
	}

	public virtual ActionPart actionPartDown
	{
		get
		{
			return actionPartControlDown.actionPart;
		}
	}

	protected virtual void CheckInitMove()
	{
		// The bone is reset to its setup pose so movement starts from its rest position.
		movePosBone = roleProxy.combatant.useOutfit.FindBone("movePos");
		if (movePosBone != null)
		{
			movePosBone.SetToSetupPose();
		}
	}

	protected virtual void getMovePos()
	{
		roleProxy.moveControl.CheckEgde(movePosX);
	}

	public virtual void Init(ActionControl _actionControl)
	{
		actionControl = _actionControl;
		moveControl = actionControl.roleProxy.moveControl;
		roleProxy = actionControl.roleProxy;
		startTime = UnityEngine.Time.time;
		totalTime = 5f;
		_passTime = 0f;
	}

	public virtual void Input(string act)
	{
	}

	public virtual void Input(ActionInfo actionInfo)
	{
	}

	public virtual void Start(ActionInfo actionInfo)
	{
		startTime = UnityEngine.Time.time;
		// startTime and _passTime are reset on every Start, not only in Init.
		animationName = actionInfo.actionName;
		_passTime = 0f;
	}

	public virtual void CheckMove(float cx, float cz)
	{
		actionControl.actionPartDown.CheckMove(cx, cz);
	}

	protected void CheckMoveEnd(float cx, float cz)
	{
		// The pair (-9, -9) marks the end of move input.
		if (cx == -9f && cz == -9f)
		{
			isPressMove = false;
			Input_moveEnd();
		}
	}

	protected virtual void Input_moveEnd()
	{
		actionControl.doAction("idle", -1f);
	}

	public virtual bool CheckShoot(int gunSlot)
	{
		return actionControl.actionPartUp.CheckShoot(gunSlot);
	}

	public virtual void Input_shootEnd()
	{
	}

	public virtual void Update()
	{
		UpdateTime();
		if (movePosBone != null)
		{
			getMovePos();
		}
		if (actionPartUp != null)
		{
			actionPartUp.Update();
		}
		if (actionPartDown != null)
		{
			actionPartDown.Update();
		}
	}

	protected virtual void UpdateTime()
	{
		float a = (float)roleProxy.channel.PostCommand(BattleFieldCommandConst.GET_GAME_SPEED);
		// For example, deltaTime 0.02 at game speed 1.5 adds 0.03.
		_passTime += UnityEngine.Time.deltaTime * a;
	}

	public virtual void End()
	{
		if (actionPartUp != null)
		{
			actionPartUp.End();
		}
		if (actionPartDown != null)
		{
			actionPartDown.End();
		}
		RemoveEvent();
		spineState = null;
		movePosBone = null;
	}

	public virtual void MixAction(ActionInfo actionInfo)
	{
	}

	public virtual void SetSpineState(ActionRole action, int trackIndex = 1)
	{
		// Track 0 copies the lower state and track 1 the upper state; other indices do nothing.
		if (trackIndex == 0)
		{
			spineState_down = action.spineState_down;
		}
		else if (trackIndex == 1)
		{
			spineState = action.spineState;
		}
	}

	public virtual void Clear()
	{
		if (spineState != null)
		{
			spineState.Event -= onEvent;
			spineState.Complete -= onComplete;
		}
		spineState = null;
	}

	public virtual void AddEvent()
	{
		if (spineState != null && registeredStates[spineState] == null)
		{
			registeredStates[spineState] = 1;
			spineState.Event += onEvent;
			spineState.Complete += onComplete;
		}
	}

	public virtual void RemoveEvent()
	{
		if (spineState != null && registeredStates[spineState] != null)
		{
			registeredStates[spineState] = null;
			spineState.Event -= onEvent;
			spineState.Complete -= onComplete;
		}
	}

	public virtual bool CheckRepeat()
	{
		return false;
	}

	public virtual bool CheckCanHit()
	{
		return true;
	}

	protected virtual void onEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		CheckEvent(e);
	}

	protected virtual void onComplete(Spine.AnimationState spineState, int trackIndex, int loopCount)
	{
		// The handler unsubscribes first, so OnEnd is raised once per subscription.
		spineState.Complete -= onComplete;
		if (this.OnEnd != null)
		{
			this.OnEnd(this);
		}
	}

	protected virtual void CheckEvent(Spine.Event e)
	{
		if (e.String != null)
		{
			// Newlines are stripped from the event string in place before parsing.
			e.String = e.String.Replace("\n", string.Empty);
		}
		if (e.Data.name == "addEffect")
		{
			// Entries are split on '&'. Each is "id" (at bone "root") or "bone#id", and a '!' in
			// the id turns dir off. For example, "hand#12!&5" adds effect 12 at hand with dir
			// false and effect 5 at root with dir true. int.Parse throws on a non-numeric id.
			string[] array = e.String.Split('&');
			for (int i = 0; i < array.Length; i++)
			{
				string[] array2 = array[i].Split('#');
				int num = 0;
				string arg;
				string text;
				bool dir = true;
				if (array2.Length <= 1)
				{
					arg = "root";
					text = array2[0];
					if (text.IndexOf('!') >= 0)
					{
						dir = false;
						text = text.Replace("!", string.Empty);
					}
					num = int.Parse(text);
				}
				else
				{
					arg = array2[0];
					text = array2[1];
					if (text.IndexOf('!') >= 0)
					{
						dir = false;
						text = text.Replace("!", string.Empty);
					}
					num = int.Parse(text);
				}
				roleProxy.effectManager.AddEffect(num, arg, roleProxy.dirX, 1f, dir);
			}
		}
	}

	protected virtual void onActionEnd()
	{
		movePosBone = null;
	}

	public Spine.AnimationState setActionUp2(string action, float mixDuration = 0f, bool loop = false)
	{
		return actionControl.SetOutfitAnimationPart(0, action, mixDuration, loop);
	}

	public Spine.AnimationState setActionDown2(string action, float mixDuration = 0f, bool loop = false)
	{
		return actionControl.SetOutfitAnimationPart(0, action, mixDuration, loop);
	}

	public Spine.AnimationState setActionUp(string action, float mixDuration = 0f, bool loop = false)
	{
		// Up names come from track 1 of the action list and Down names from track 0.
		string animationName = actionControl.GetAnimationName(action, 1);
		return actionControl.SetOutfitAnimationPart(0, animationName, mixDuration, loop);
	}

	public Spine.AnimationState setActionDown(string action, float mixDuration = 0f, bool loop = false)
	{
		string animationName = actionControl.GetAnimationName(action, 0);
		return actionControl.SetOutfitAnimationPart(0, animationName, mixDuration, loop);
	}

	public virtual void Destroy()
	{
		// Only drops references; it neither ends the parts nor unhooks handlers.
		roleProxy = null;
		actionControl = null;
		moveControl = null;
		spineState = null;
	}
}
