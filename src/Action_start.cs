/*
 * Runs a role's opening animation on the lower body with the upper part cleared. The role stays
 * invincible until the Spine animation completes, then regains control and blends into idle.
 */
using Spine;
using Spine.Unity;


public class Action_start : ActionRole
{

    public Action_start()
    {
    }
    
    public override void Start(ActionInfo actionInfo)
    {
		animationName=actionInfo.actionName;
		actionPartControlUp.ChangeAction("clear");
		ActionPart part = actionPartControlDown.ChangeAction("action_down","start");
		spineState=part.spineState;
		spineState.Complete += onComplete;
		// onComplete removes this block with the same name and owner, so the role is invincible
		// only while this animation plays.
		roleProxy.roleStateManager.AddStateBlock("invincible",this);
    }
	protected override  void onComplete(AnimationState spineState, int trackIndex, int loopCount)
	{
		roleProxy.roleInfo.inControl=true;
		roleProxy.roleStateManager.RemoveStateBlock("invincible",this);
		actionControl.doAction(Action_idle.STATE_IDLE,0.3f);
		base.onComplete(spineState,trackIndex,loopCount);
	}
	
}
