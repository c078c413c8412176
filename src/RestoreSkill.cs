/*
 * Heals on cast: the skill data string is parsed as a whole number and passed negated to the
 * role's life setter, so data "50" is passed as -50.
 */
using UnityEngine;

/// <summary>
/// 恢复技能
/// </summary>
public class RestoreSkill : Skill
{
	public RestoreSkill()
	{		
	}
	
	/// <summary>
	/// 释放技能调用, 这个时候恢复角色的生命值.
	/// </summary>
	public override void Cast(RoleProxy roleproxy, SkillInfo skillInfo)
	{
		base.Cast(roleproxy, skillInfo);

		_gameObject.name = roleproxy.combatant.info.name + "_" + "RestoreSkill" + "_" + skillInfo.localFileData.id;
		
		int returnHpValue = int.Parse(_skillInfo.localFileData.data);
		_roleProxy.hurtControl.SetLifeValue( -returnHpValue, null, false, true);

	}
	
	void Start()
	{
	}
}
