/// <summary>
/// The add-on's skill state: plays the skill's actionAddon clip once, then returns the add-on to
/// idle. While it runs, addonControl.actionName is "skill" (RoleProxy.CheckSkillEnd waits for it).
/// </summary>
public class Addon_skill : ActionAddon
{
	protected Spine.AnimationState[] _states;

	public override void Input(ActionInfo actionInfo)
	{
	}

	public override void Start(ActionInfo actionInfo)
	{
		this.actionInfo = actionInfo;
		string clip = actionInfo.skillData != null && !string.IsNullOrEmpty(actionInfo.skillData.actionAddon) ? actionInfo.skillData.actionAddon : ActionAddonName.SKILL;
		_states = setActionAddons(clip, 0.1f, actionInfo.loop);
		if (_states == null || _states.Length == 0 || _states[0] == null)
		{
			addonControl.doAction(ActionAddonName.IDLE);
			return;
		}
		_states[0].Complete += onComplete;
	}

	protected void onComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		state.Complete -= onComplete;
		if (addonControl != null && addonControl.action == this)
			addonControl.doAction(ActionAddonName.IDLE);
	}

	public override void End()
	{
		if (_states != null && _states.Length > 0 && _states[0] != null)
			_states[0].Complete -= onComplete;
		_states = null;
		base.End();
	}
}
