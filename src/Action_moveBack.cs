 

/// <summary>
/// Retreat: the upper body loops the shooting idle while the lower body loops "moveAttackB_d" under
/// action "moveBack".
/// </summary>
public class Action_moveBack : Action_move
{
	public Action_moveBack()
	{

	}

	public override void Start(ActionInfo actionInfo)
	{

		string shootAni="idle_"+actionControl.shootActionID1;
		actionPartControlUp.ChangeAction(STATE_IDLE,shootAni, tweenTime, true);
		actionPartControlDown.ChangeAction("moveBack", "moveAttackB_d", tweenTime, true);


	}
}
