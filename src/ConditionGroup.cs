using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The condition that ends one group of an enemy's AI (AIActionGroupListManager), written as
/// "expr[&amp;expr...][:targetAIId]": every expr must hold, then the AI goes to group targetAIId,
/// or to the next group when no target is given. An expr is a NumberCondition of the role (life,
/// lifeRatio, buff, weaponType, roleType), or time compared with the seconds since Start; for
/// example "lifeRatio&lt;0.5:2" or "time&gt;=10". An empty string never holds.
/// </summary>
public class ConditionGroup
{
	public const string TIME = "time";

	public int targetAIId = -1;

	protected RoleProxy _role;
	protected List<NumberCondition> _conditions = new List<NumberCondition>();
	protected List<string> _timeOperators = new List<string>();
	protected List<float> _timeValues = new List<float>();
	protected float _startTime;

	public ConditionGroup(RoleProxy role)
	{
		_role = role;
	}

	public void Init(string cdtStr)
	{
		if (cdtStr == null)
			return;
		string[] parts = cdtStr.Split(':');
		if (parts.Length > 1)
		{
			int id;
			if (int.TryParse(parts[1].Trim(), out id))
				targetAIId = id;
		}
		string[] exprs = parts[0].Split('&');
		for (int i = 0; i < exprs.Length; i++)
		{
			string expr = exprs[i].Trim();
			if (expr == string.Empty)
				continue;
			System.Text.RegularExpressions.Match m = NumberCondition.CONDITION_REGEX.Match(expr);
			if (m.Success && m.Groups["proName"].Value == TIME)
			{
				_timeOperators.Add(m.Groups["operator"].Value);
				_timeValues.Add(float.Parse(m.Groups["value"].Value, System.Globalization.CultureInfo.InvariantCulture));
				continue;
			}
			_conditions.Add(new NumberCondition(expr, _role));
		}
	}

	/// <summary>
	/// Called when the group this condition belongs to starts; time counts from here.
	/// </summary>
	public void Start()
	{
		_startTime = Time.time;
	}

	public bool Check()
	{
		if (_conditions.Count == 0 && _timeOperators.Count == 0)
			return false;
		float elapsed = Time.time - _startTime;
		for (int i = 0; i < _timeOperators.Count; i++)
		{
			if (!NumberCondition.CompareNumber(elapsed, _timeOperators[i], _timeValues[i]))
				return false;
		}
		for (int i = 0; i < _conditions.Count; i++)
		{
			if (!_conditions[i].isCompleted)
				return false;
		}
		return true;
	}

	public void Destroy()
	{
		for (int i = 0; i < _conditions.Count; i++)
		{
			_conditions[i].Destroy();
		}
		_conditions.Clear();
		_role = null;
	}
}
