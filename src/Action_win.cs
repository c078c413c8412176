/*
 * Victory action: it stops the role, takes away control and plays "win" on the lower body with the
 * weapon hidden. Once the animation completes it posts "ShowResult" on the role's channel.
 */
using Spine;
using Spine.Unity;


public class Action_win : ActionRole
{
	public Action_win()
	{
	}
	
	/// <summary>
	/// These empty overrides drop any input that arrives while the action plays.
	/// </summary>
	public override void Input(string act)
	{

	}
	public override void Input(ActionInfo actionInfo)
	{

	}
	
	public void CheckMove(float cx,float cz)
	{

	}
	public override void Start(ActionInfo actionInfo)
	{
		animationName=actionInfo.actionName;
		moveControl.SetSpeed1(0,0);
		roleProxy.roleInfo.inControl=false;
		actionPartControlUp.ChangeAction("clear");
		ActionPart part = actionPartControlDown.ChangeAction("action_down","win",tweenTime);
		spineState=part.spineState;
		spineState.Complete += onComplete;
		roleProxy.HideWeapon();
	}
	
	protected override  void onComplete(AnimationState spineState, int trackIndex, int loopCount)
	{
		base.onComplete(spineState,trackIndex,loopCount);
		roleProxy.channel.PostCommand("ShowResult");
	}
}
