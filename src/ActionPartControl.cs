/*
 * Drives one body half of a role. Init fills actionHash with ActionPart instances keyed by action
 * type. ChangeAction ends the current part and initialises the chosen one, and doAction restarts
 * the current part with a new animation. GetAnimationName turns an action proxy name into the
 * animation name for one track.
 */
using System.Collections;

public class ActionPartControl
{
	public RoleProxy roleProxy;

	protected ActionRole _action;

	public ActionPart actionPart;

	protected Hashtable actionHash = new Hashtable();

	public ActionPartControl(RoleProxy _roleProxy)
	{
		roleProxy = _roleProxy;
		// Init is virtual and runs inside the base constructor, so subclass overrides register
		// their parts before the subclass constructor body runs.
		Init();
	}

	public virtual void Init()
	{
	}

	public void Update()
	{
		if (_action != null)
		{
			_action.Update();
		}
	}

	public virtual ActionPart ChangeAction(string actionType, string actionName = null, float tweenTime = 0f, bool loop = false)
	{
		if (actionPart != null)
		{
			actionPart.End();
		}
		// actionType must be a key registered in Init. Parts are reused rather than recreated, so
		// switching back to a type reinitialises the same instance.
		actionPart = actionHash[actionType] as ActionPart;
		actionPart.Init(actionType);
		// A null name only initialises the part; any other value, even an empty string, also
		// starts it.
		if (actionName != null)
		{
			actionPart.Start(actionName, tweenTime, loop);
		}
		return actionPart;
	}

	public virtual void doAction(string action, float tweenTime = 0f, bool loop = false)
	{
		actionPart.Start(action, tweenTime, loop);
	}

	public virtual string GetAnimationName(string actionProxyName, int trackIndex = 0)
	{
		if (roleProxy.roleActionInfo.actionList.ContainsKey(actionProxyName))
		{
			string[] animationNames = roleProxy.roleActionInfo.actionList[actionProxyName] as string[];
			// actionList maps a proxy name to an array indexed by track, with entry 0 for the
			// lower half and entry 1 for the upper half. An unknown name gives an empty string.
			string animationName = animationNames[trackIndex];
			return animationName;
		}
		return string.Empty;
	}

	public void Destroy()
	{
		if (_action != null)
		{
			_action.Destroy();
		}
		_action = null;
		actionHash = null;
		roleProxy = null;
	}
}
