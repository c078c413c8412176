using System.Collections.Generic;

/// <summary>
/// The add-on's animation names per add-on action (ActionAddonName), read from the combatant's
/// addonsAnimationNames (action name → {"0": track 0 clip, "1": track 1 clip}).
/// </summary>
public class AddonsActionInfo
{
	protected CombatantInfo _info;

	public AddonsActionInfo(CombatantInfo info)
	{
		_info = info;
	}

	/// <summary>
	/// The track-0 clip of the action, or an empty string when the add-on has no such action.
	/// </summary>
	public string GetKey(string actionName)
	{
		if (_info == null || _info.addonsAnimationNames == null || !_info.addonsAnimationNames.ContainsKey(actionName))
			return string.Empty;
		Dictionary<string, object> tracks = _info.addonsAnimationNames[actionName] as Dictionary<string, object>;
		if (tracks == null || !tracks.ContainsKey("0"))
			return string.Empty;
		string clip = tracks["0"] as string;
		return clip == null ? string.Empty : clip;
	}
}
