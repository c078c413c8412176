/*
 * Upper-part hurt reaction whose logic runs when its clip completes: OnEnd fires through the base,
 * then the part shoots if shoot is held and goes to idle otherwise. Shoot requests are refused
 * meanwhile.
 */
using UnityEngine;

public class ActionPartUp_hurt : ActionPartUp 
{
    bool isEnd;
    public bool toShoot;
    
	public ActionPartUp_hurt(ActionPartControl_up _actionPartControl) : base(_actionPartControl)
	{

	}

	public override void Update()
	{
		base.Update();
	}

    protected override void onComplete(Spine.AnimationState spineState, int trackIndex, int loopCount)
    {
        base.onComplete(spineState, trackIndex, loopCount);
        isEnd = true;
        if (roleProxy.roleInfo.isInputShoot)
        {
            actionControl.doAction("shoot", -1);
        }
        else
        {
            actionPartControl_up.ChangeAction("idle", null, 0f, false);
        }
    }

    public override bool CheckShoot(int gunSlot)
    {
        return false;
    }

    public virtual bool CheckMoveShoot()
    {
        return true;
    }
}
