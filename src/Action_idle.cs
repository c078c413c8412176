/// <summary>
/// Idle state with a 0.1s tween: Start loops "idle_" plus shootActionID1 on both body halves, for
/// example "idle_2", and only skill inputs are handled.
/// </summary>
public class Action_idle : ActionRole
{
	public Action_idle():base()
	{
		
		_tweenTime = 0.1f;
	}
	public override  void Input(string act)
	{
		 
	}
	public override  void Input(ActionInfo actionInfo)
	{
		
		if(actionInfo.actionType=="skill")
		{
			actionControl.doSkill(actionInfo);
		}
	}
	public override void Start(ActionInfo actionInfo)
	{

		string shootAni="idle_"+actionControl.shootActionID1;
		actionPartControlUp.ChangeAction(STATE_IDLE, shootAni, tweenTime, true);
		actionPartControlDown.ChangeAction(STATE_IDLE, shootAni, tweenTime, true);
		base.Start(actionInfo);

	}
	 
	public override void Update()
	{
		base.Update();
		
	}
}
