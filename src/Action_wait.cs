/*
 * Idle variant that loops the "wait" animation on the lower body with the upper part cleared,
 * hiding the weapon while it runs.
 */
using Spine;
using Spine.Unity;


public class Action_wait : Action_idle
{
	public Action_wait()
	{
	}
	
	public override void Start(ActionInfo actionInfo)
	{
		animationName=actionInfo.actionName;
		actionPartControlUp.ChangeAction("clear");
		ActionPart part = actionPartControlDown.ChangeAction("wait","wait",tweenTime,true);
		spineState=part.spineState;
		spineState.Complete += onComplete;
		roleProxy.HideWeapon();
	}
	protected override  void onComplete(AnimationState spineState, int trackIndex, int loopCount)
	{
		
		base.onComplete(spineState,trackIndex,loopCount);
	}
	public override void End()
	{
		// Brings back the weapon hidden in Start before base cleanup runs.
		roleProxy.ShowWeapon();
		base.End();
	}
	
	
}
