/*
 * Plays the requested action on the lower body with a 0.1 tween, sends an empty action to the
 * upper body and leaves completion to the base handler.
 */
using Spine;
using Spine.Unity;


public class Action_upAndDown : ActionRole
{

	public Action_upAndDown()
	{
	}

	public override void Start(ActionInfo actionInfo)
	{
		animationName=actionInfo.actionName;
		spineState = setActionDown2(actionInfo.actionName,0.1f);
		setActionUp2(string.Empty,0,false);
		spineState.Complete += onComplete;
	}
	protected override  void onComplete(AnimationState spineState, int trackIndex, int loopCount)
	{
		base.onComplete(spineState,trackIndex,loopCount);
	}

}
