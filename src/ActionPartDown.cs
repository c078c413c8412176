/*
 * Lower-body part that plays track 0 clips and applies movement rules that depend on the upper
 * part. An input of -9 on both axes means movement was released: CheckMoveEnd then clears
 * isPressMove and Input_moveEnd loops an idle clip chosen by shootActionID1 and zeroes the speed.
 * Turning is refused during a skill attack in fighting posture, or while shooting with a
 * long-action weapon. End also stops the move control.
 */
using UnityEngine;

public class ActionPartDown : ActionPart
{
    public ActionPartControl_down actionPartControl_down;
    protected float v_move;
    public ActionPartDown(ActionPartControl_down _actionPartControl) : base(_actionPartControl)
    {
        actionPartControl_down = _actionPartControl;
    }

    public MoveControl moveControl
    {
        get
        {
            return roleProxy.moveControl;
        }
    }

    public ActionPartUp actionPartUp
    {
        get
        {
            return actionControl.actionPartUp;
        }
    }

	public override void Init(string _name)
    {
        base.Init(_name);
        // Copied once, so a later change to roleProxy.v_move is seen only after the next Init.
        v_move = roleProxy.v_move;
        InitAction();
    }

    protected virtual void InitAction()
    {
        
    }

    public virtual void CheckMove(float cx, float cz)
    {
        // (-9, -9) is the release marker; the base version has no movement, so it simply returns
        // either way.
        if (cx == -9 && cz == -9)
        {
            return;
        }
    }

    public virtual bool IsShootAction
    {
        get
        {
            return actionPartUp.name == "shoot";
        }
    }

    public virtual bool IsEnableToTurn
    {
        get
        {
            string act = roleProxy.addonControl.actionName;
            bool skillToAttack = (act == ActionAddonName.SKILL);
            if (skillToAttack && roleProxy.isInFightingPosture)
            {
                return false;
            }
            bool longAct = (IsShootAction && isLongAction);
            if (longAct)
            {
                return false;
            }
            return true;
        }
    }

    public virtual bool CheckMoveTurn()
    {
        // True only once the upper shoot has passed seg 2, the opposite range to the one
        // changeDirectionEnabled blocks.
        if (actionPartUp.name == "shoot" && (actionPartUp as ActionPartUp_shoot).shootState.seg>2)
        {
            return true;
        }
        return false;
    }

    public virtual bool CheckMoveTurn2()
    {
        // Only non-automatic guns under shoot action ID "1" or "2_2" give true; every other
        // combination gives false.
        if (actionControl.shootActionID=="1" && !gun.isAuto)
        {
            return true;
        }
        if (actionControl.shootActionID == "2_2" && !gun.isAuto)
        {
            return true;
        }
        return false;
    }

    public virtual void CheckShootMove()
    {
        
    }

    protected bool CheckMoveEnd(float cx, float cz)
    {
        if (cx == -9 && cz == -9)
        {
            isPressMove = false;
            Input_moveEnd();
            return true;
        }
        return false;
    }

    protected virtual void Input_moveEnd()
    {
        string action = "idle_" + actionControl.shootActionID1;
        // Blends over 0.2 and loops; for example, shootActionID1 "2" plays proxy "idle_2".
        actionPartControl_down.ChangeAction("idle", action, 0.2f, true);
        moveControl.SetSpeed1(0, 0);
    }

    public override void Start(string action, float tweenTime = 0, bool loop = false)
    {
        // The clip starts before base.Start, which records Time.time and ignores the other
        // arguments.
        setAction(action, tweenTime, loop);
        base.Start(action, 0, false);

    }

    public override Spine.AnimationState setAction(string action, float mixDuration = 0, bool loop = false)
    {
        string anim =this.GetAnimationName(action);
        return this.SetOutfitAnimationPart(0, anim, mixDuration, loop);
    }

    public override Spine.AnimationState setAction2(string action, float mixDuration = 0, bool loop = false)
    {
        return this.SetOutfitAnimationPart(0, action, mixDuration, loop);
    }

    public override void End() 
    {
        // Events are detached and effects cleared first; the move is then ended and the speed set
        // to zero.
        base.End();
        if (moveControl!=null)
        {
            moveControl.End(null);
            moveControl.SetSpeed1(0, 0);
        }
    }
}
