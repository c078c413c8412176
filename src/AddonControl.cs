using System.Collections;

/// <summary>
/// The add-on's state machine, beside the role's ActionControl: idle, move and skill states
/// (ActionAddon) keyed by ActionAddonName. doAction ends the current state and starts the new one.
/// </summary>
public class AddonControl
{
	public RoleProxy roleProxy;

	public ActionAddon action;

	public string actionName;

	protected Hashtable actionHash = new Hashtable();

	public AddonControl(RoleProxy roleProxy)
	{
		this.roleProxy = roleProxy;
		Init();
	}

	public virtual void Init()
	{
		actionHash[ActionAddonName.IDLE] = new ActionAddon();
		actionHash["idle"] = actionHash[ActionAddonName.IDLE];
		actionHash[ActionAddonName.MOVE] = new Addon_move();
		actionHash[ActionAddonName.SKILL] = new Addon_skill();
	}

	/// <summary>
	/// Passes an input to the current state; with no state yet, a skill starts at once.
	/// </summary>
	public void Input(ActionInfo actionInfo)
	{
		if (action == null)
		{
			if (actionInfo.actionType == ActionAddonName.SKILL)
				doAction(actionInfo);
			return;
		}
		action.Input(actionInfo);
	}

	public void Input(string act)
	{
		if (action != null)
			action.Input(act);
	}

	/// <summary>
	/// Starts the state registered for act; animationName, when given, is the clip to play.
	/// </summary>
	public ActionAddon doAction(string act, string animationName = null)
	{
		return doAction(new ActionInfo(act, null, animationName));
	}

	/// <summary>
	/// Starts the state registered under the action type (a state the add-on lacks plays the
	/// action name through the idle state).
	/// </summary>
	public ActionAddon doAction(ActionInfo actionInfo)
	{
		ActionAddon next = actionHash[actionInfo.actionType] as ActionAddon;
		if (next == null)
			next = actionHash[ActionAddonName.IDLE] as ActionAddon;
		if (action != null)
			action.End();
		action = next;
		actionName = actionInfo.actionType;
		action.Init(this);
		action.Start(actionInfo);
		return action;
	}

	/// <summary>
	/// Clears both tracks of the add-on parts.
	/// </summary>
	public void ClearAnimation()
	{
		if (action != null)
			action.End();
		action = null;
		actionName = null;
		CombatantInfo info = roleProxy.combatant.info;
		if (info.AddonsCount() == 0)
			return;
		ModelData md = FileDataManagerLagacy.GetInstance().GetSystemData(41, info.GetAddonsInfo(0).localFileData.modelID) as ModelData;
		if (md == null)
			return;
		roleProxy.combatant.SetAddonsAnimationPart(md.type, 0, string.Empty, false);
		roleProxy.combatant.SetAddonsAnimationPart(md.type, 1, string.Empty, false);
	}

	public void Destroy()
	{
		if (action != null)
			action.End();
		foreach (DictionaryEntry entry in actionHash)
		{
			(entry.Value as ActionAddon).Destroy();
		}
		action = null;
		actionHash = null;
		roleProxy = null;
	}
}
