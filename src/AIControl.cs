using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A monster's AI. Init turns each AI row into an AIInfo (one distance band per skill) run by an
/// AIActionGroup_basic; the groups sit in an AIActionGroupListManager that switches between them
/// by the monster's AI conditions. The target is the nearest living opponent (only player girls
/// when attackPlayerOnly), kept while it stays valid and written to role.Target.
/// </summary>
public class AIControl
{
	/// <summary>
	/// Log writes only while this is on.
	/// </summary>
	public static bool logEnabled = false;

	public static void Log(string message)
	{
		if (logEnabled)
			Debug.Log(message);
	}

	public RoleProxy role;

	/// <summary>
	/// The AIInfo of the group that runs now.
	/// </summary>
	public AIInfo info;

	protected bool _attackPlayerOnly;

	protected List<AIInfo> _aiInfos = new List<AIInfo>();

	protected AIActionGroupListManager _groupManager;

	protected string _conditions;

	protected bool _started;

	protected RoleProxy _target;

	public AIControl(RoleProxy role)
	{
		this.role = role;
	}

	/// <summary>
	/// Changing it drops the current target, so the next one is searched with the new rule.
	/// </summary>
	public bool attackPlayerOnly
	{
		get { return _attackPlayerOnly; }
		set
		{
			_attackPlayerOnly = value;
			SetTarget(null);
		}
	}

	public RoleProxy target
	{
		get
		{
			if (!IsValidTarget(_target))
				SetTarget(FindTarget());
			return _target;
		}
	}

	/// <summary>
	/// Skill ids of 0 and skills without data are skipped. A row without any skill still gets one
	/// band, without a skill, so the monster follows its target.
	/// </summary>
	public void Init(List<AiData> aiDatas, string conditions)
	{
		_conditions = conditions;
		for (int i = 0; i < aiDatas.Count; i++)
		{
			AiData aiData = aiDatas[i];
			AIInfo aiInfo = new AIInfo(aiData);
			int[] skillIds = new int[] { aiData.skill_1, aiData.skill_2, aiData.skill_3, aiData.skill_4 };
			for (int j = 0; j < skillIds.Length; j++)
			{
				if (skillIds[j] <= 0)
					continue;
				SkillData skillData = role.channel.PostCommand("getSystemData", 64, skillIds[j]) as SkillData;
				if (skillData == null)
				{
					Log("AI " + aiData.id + " skill " + skillIds[j] + " has no data");
					continue;
				}
				aiInfo.attackDisList.Add(CreateAttackDis(new ActionInfo("skill", skillData)));
			}
			if (aiInfo.attackDisList.Count == 0)
				aiInfo.attackDisList.Add(CreateAttackDis(null));
			_aiInfos.Add(aiInfo);
		}

		if (_aiInfos.Count == 0)
			return;

		info = _aiInfos[0];
		_groupManager = new AIActionGroupListManager(this, info);
		for (int i = 0; i < _aiInfos.Count; i++)
		{
			_groupManager.AddActionGroup(new AIActionGroup_basic(this, _aiInfos[i]));
		}
		_groupManager.OnChangeGroup += OnChangeGroup;
	}

	protected DataItem_AIActionDis CreateAttackDis(ActionInfo actionInfo)
	{
		DataItem_AIActionDis attackDis = new DataItem_AIActionDis(actionInfo);
		attackDis.moveSpeed = role.v_move;
		return attackDis;
	}

	protected void OnChangeGroup()
	{
		if (_groupManager.currentGroup != null && _groupManager.currentGroup.aiInfo != null)
			info = _groupManager.currentGroup.aiInfo;
	}

	/// <summary>
	/// Runs once; an AI without rows does nothing.
	/// </summary>
	public void Start()
	{
		if (_groupManager == null || _started)
			return;
		_started = true;
		if (!string.IsNullOrEmpty(_conditions))
			_groupManager.SetCondition(_conditions);
		_groupManager.Start();
	}

	public void Pause()
	{
		if (_groupManager != null)
			_groupManager.Pause();
	}

	public void Resume()
	{
		if (_groupManager != null)
			_groupManager.Resume();
	}

	public void Update()
	{
		if (_groupManager == null || !_started)
			return;
		// Refreshes the target before the groups read it.
		RoleProxy t = target;
		_groupManager.Update();
	}

	public List<DataItem_AIActionDis> GetAttackDisList(AIInfo aiInfo)
	{
		if (aiInfo == null)
			aiInfo = info;
		return aiInfo.attackDisList;
	}

	/// <summary>
	/// A random band of the current AIInfo.
	/// </summary>
	public DataItem_AIActionDis GetAttackDis()
	{
		List<DataItem_AIActionDis> list = GetAttackDisList(info);
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// A random band whose skill is off cooldown and can be cast on the target from here: the target
	/// is inside the band, or the band is reached by a "run" before the attack. Null when there is
	/// none.
	/// </summary>
	public DataItem_AIActionDis GetEnabledRandomAttackDis(AIInfo aiInfo)
	{
		if (target == null)
			return null;
		List<DataItem_AIActionDis> list = GetAttackDisList(aiInfo);
		List<DataItem_AIActionDis> enabled = new List<DataItem_AIActionDis>();
		float disX = getDisX();
		float disZ = GetDisZ();
		for (int i = 0; i < list.Count; i++)
		{
			DataItem_AIActionDis attackDis = list[i];
			if (attackDis.actionInfo == null || attackDis.actionInfo.skillData == null)
				continue;
			if (!role.IsSkillEnableToCast(attackDis.actionInfo.skillData.id))
				continue;
			if (attackDis.moveAction != "run" && (disX <= attackDis.dis_min || disX > attackDis.dis_max || disZ >= attackDis.dis_z))
				continue;
			enabled.Add(attackDis);
		}
		if (enabled.Count == 0)
			return null;
		return enabled[Random.Range(0, enabled.Count)];
	}

	/// <summary>
	/// Faces the target; without one, the current facing.
	/// </summary>
	public int GetDir()
	{
		if (target == null)
			return role.dirX;
		return target.px >= role.px ? 1 : -1;
	}

	public int GetDirByPos(float x)
	{
		if (x > role.px)
			return 1;
		if (x < role.px)
			return -1;
		return role.dirX;
	}

	/// <summary>
	/// The x distance to the target; without one, float.MaxValue (out of every band).
	/// </summary>
	public float getDisX()
	{
		if (target == null)
			return float.MaxValue;
		return Mathf.Abs(target.px - role.px);
	}

	public float GetDisZ()
	{
		if (target == null)
			return float.MaxValue;
		return Mathf.Abs(target.py - role.py);
	}

	protected bool IsValidTarget(RoleProxy t)
	{
		if (t == null || t.Destroyed || t.isDead || !t.active)
			return false;
		if (!Cfg.IsEnemy(role.camp, t.camp))
			return false;
		if (_attackPlayerOnly && t.combatant.info.combatantType != CombatantType.PERSON)
			return false;
		return true;
	}

	protected RoleProxy FindTarget()
	{
		Dictionary<int, Combatant> all = role.channel.PostCommand("getCombatantHash") as Dictionary<int, Combatant>;
		if (all == null)
			return null;
		RoleProxy nearest = null;
		float nearestDis = float.MaxValue;
		foreach (KeyValuePair<int, Combatant> pair in all)
		{
			RoleProxy r = pair.Value.roleProxy;
			if (r == role || !IsValidTarget(r))
				continue;
			float dis = r.GetDistanceForm(role.px, role.py);
			if (dis < nearestDis)
			{
				nearestDis = dis;
				nearest = r;
			}
		}
		return nearest;
	}

	/// <summary>
	/// The role's Target and its script's "target" follow the AI target.
	/// </summary>
	protected void SetTarget(RoleProxy t)
	{
		if (t == _target)
			return;
		_target = t;
		if (role == null || role.Destroyed)
			return;
		role.Target = t;
		if (role.Script != null)
			role.Script.AddVariable("target", t);
	}

	public void Destroy()
	{
		if (_groupManager != null)
		{
			_groupManager.OnChangeGroup -= OnChangeGroup;
			_groupManager.Destroy();
			_groupManager = null;
		}
		_aiInfos.Clear();
		info = null;
		_target = null;
		role = null;
	}
}
