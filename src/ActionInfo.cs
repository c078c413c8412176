/// <summary>
/// What a role is asked to do: the action type (the key of the action in ActionControl), an
/// optional skill row, an explicit animation name, a blend time and whether it loops.
/// </summary>
public class ActionInfo
{
	public string actionType;

	public SkillData skillData;

	public string _actionName;

	public float tweenTime;

	public bool loop;

	public int gunSlot = -1;

	public ActionInfo(string actionType, SkillData skillData = null, string _actionName = null, float _tweenTime = 0f, bool _loop = false)
	{
		this.actionType = actionType;
		this.skillData = skillData;
		this._actionName = _actionName;
		tweenTime = _tweenTime;
		loop = _loop;
	}

	/// <summary>
	/// An explicit name wins, then the skill's actionRole, then the action type itself.
	/// </summary>
	public string actionName
	{
		get
		{
			if (_actionName != null) return _actionName;
			if (skillData != null) return skillData.actionRole;
			return actionType;
		}
		set { _actionName = value; }
	}

	/// <summary>
	/// The skill's type ("passive", ...), or null for an action without skill data.
	/// </summary>
	public string skillType
	{
		get { return skillData == null ? null : skillData.skillType; }
	}
}
