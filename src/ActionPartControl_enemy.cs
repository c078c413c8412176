/// <summary>
/// Enemy lower-body controller: Init registers a clear part and an ActionPartEnemy under
/// "action_down", and ChangeAction stores the base result in actionPartDown, which is null when the
/// part is not an ActionPartDown.
/// </summary>
public class ActionPartControl_enemy:ActionPartControl_down
{
	public ActionPartControl_enemy(RoleProxy _roleProxy):base(_roleProxy)
	{

	}
	public override ActionPart ChangeAction(string action, string actionName = null, float tweenTime = 0, bool loop = false)
	{
		actionPartDown =   base.ChangeAction(action, actionName, tweenTime, loop) as ActionPartDown;
		return actionPartDown;
	}
	public override void Init()
	{
	    actionHash["clear"]= new ActionPartDown_clear(this);
		actionHash["action_down"]= new ActionPartEnemy(this);

	}
}
