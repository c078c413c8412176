 
 

/// <summary>
/// Forward advance: records the requested animation name, loops the shooting idle on the upper body
/// and "moveAttackF_d" on the lower.
/// </summary>
public class Action_moveForward :Action_move
{
	public Action_moveForward():base()
	{
		
	}
	public override void Start(ActionInfo actionInfo)
	{
         animationName=actionInfo.actionName;
		string shootAni="idle_"+actionControl.shootActionID1;
		actionPartControlUp.ChangeAction(STATE_IDLE,shootAni, tweenTime, true);
		actionPartControlDown.ChangeAction("moveForward", "moveAttackF_d", tweenTime, true);
		
	}
 
}
