using System.Collections.Generic;

/// <summary>
/// One state of the add-on (the unit's mounted equipment): Input decides what an incoming action
/// does, Start plays the state's animation on the add-on through setActionAddons.
/// </summary>
public class ActionAddon
{
	public AddonControl addonControl;

	public ActionInfo actionInfo;

	public virtual void Init(AddonControl control)
	{
		addonControl = control;
	}

	/// <summary>
	/// By default an incoming skill starts the add-on's skill state; other inputs are ignored.
	/// </summary>
	public virtual void Input(ActionInfo actionInfo)
	{
		if (actionInfo.actionType == ActionAddonName.SKILL)
			addonControl.doAction(actionInfo);
	}

	public virtual void Input(string act)
	{
	}

	public virtual void Start(ActionInfo actionInfo)
	{
		this.actionInfo = actionInfo;
		// The plain state loops its clip ("idle" is the idle_1 clip).
		string clip = actionInfo.actionName == "idle" ? ActionAddonName.IDLE : actionInfo.actionName;
		setActionAddons(clip, 0.1f, true);
	}

	public virtual void End()
	{
		actionInfo = null;
	}

	/// <summary>
	/// Plays the add-on action's clips (from the combatant's addonsAnimationNames, track "0" and
	/// "1") on the add-on parts; an action the add-on lacks leaves the add-on as it is.
	/// </summary>
	public virtual Spine.AnimationState[] setActionAddons(string actionName, float mixDuration = 0f, bool loop = false)
	{
		RoleProxy roleProxy = addonControl.roleProxy;
		CombatantInfo info = roleProxy.combatant.info;
		if (info.AddonsCount() == 0 || info.addonsAnimationNames == null || !info.addonsAnimationNames.ContainsKey(actionName))
			return null;
		Dictionary<string, object> tracks = info.addonsAnimationNames[actionName] as Dictionary<string, object>;
		ModelData md = FileDataManagerLagacy.GetInstance().GetSystemData(41, info.GetAddonsInfo(0).localFileData.modelID) as ModelData;
		if (md == null)
			return null;
		Spine.AnimationState[] states = null;
		for (int track = 0; track < 2; track++)
		{
			string clip = tracks != null && tracks.ContainsKey(track.ToString()) ? tracks[track.ToString()] as string : null;
			Spine.AnimationState[] result = roleProxy.combatant.SetAddonsAnimationPart(md.type, track, clip == null ? string.Empty : clip, loop, mixDuration);
			if (track == 0)
				states = result;
		}
		return states;
	}

	public virtual void Destroy()
	{
		addonControl = null;
		actionInfo = null;
	}
}
