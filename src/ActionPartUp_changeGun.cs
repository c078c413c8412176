/*
 * Upper-part state that plays the weapon's change-gun clip by name and then chooses the next upper
 * action. Init resets isEnd and the input counter. Each Update counts releases of the shoot input.
 * Once onComplete sets isEnd, every Update calls ChangeActionEnd, which shoots when the gun is not
 * overheated and either fires automatically or shoot is held, and otherwise goes idle. Shoot
 * requests are refused while it runs.
 */
using UnityEngine;
using Spine;
public class ActionPartUp_changeGun : ActionPartUp
{
    bool isEnd;
    private int _inputCounter;
    private bool _isInputLastFrame;
   

	public ActionPartUp_changeGun(ActionPartControl_up _actionPartControl) : base(_actionPartControl)
	{

	}


	public override void Init(string _name)
	{
        base.Init(_name);
        isEnd = false;
        setAction2(changeGunAction);
        _inputCounter = 0;
	}

    public override void Update()
    {
        base.Update();
        bool isInput = roleProxy.roleInfo.isInputShoot;
        // A release counts when shoot was held in the last recorded frame and is off now; that
        // frame flag stops updating once isEnd is set.
        if (isInput==false && _isInputLastFrame==true)
        {
            _inputCounter++;
        }
        if (!isEnd)
        {
            _isInputLastFrame = isInput;
            return;
        }
       
        ChangeActionEnd();
    }

    void ChangeActionEnd()
    {
        bool isInput=roleProxy.roleInfo.isInputShoot;
        if (!roleProxy.gunControl.useGun.heatControl.isOverHeat)
        {
            if (isAutoShoot)
            {
                actionControl.doAction("shoot", -1);
            }
            else
            {
                if (isInput)
                {
                    actionControl.doAction("shoot", -1);
                }
                else
                {
                    actionControl.doAction("idle", -1);
                }
            }
        }
        else
        {
            actionControl.doAction("idle", -1);
        }
    }

    protected override void onComplete(Spine.AnimationState spineState, int trackIndex, int loopCount)
    {
        base.onComplete(spineState, trackIndex, loopCount);
        isEnd = true;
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
