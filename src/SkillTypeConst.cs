using UnityEngine;

/// <summary>
/// 技能类型常量
/// </summary>
public class SkillTypeConst
{
    public SkillTypeConst()
    {
    }
	/// <summary>
	/// 自爆兔
	/// </summary>
	public const string DEATH = "death";
	
	/// <summary>
	/// 普通攻击
	/// </summary>
	public const string ATTACK = "attack";
	
	/// <summary>
	/// 无 或者 普通攻击兔
	/// </summary>
	public const string NONE = "";
	
	/// <summary>
	/// 治疗型
	/// </summary>
	public const string RESTORE = "restore";
	
	/// <summary>
	/// 被动技能，同时也是绽放技能指示符
	/// </summary>
	public const string PASSIVE = "passive";
	
	/// <summary>
	/// 召唤技能类型
	/// </summary>
	public const string SUMMON = "summon";
	
	/// <summary>
	/// 盾
	/// </summary>
	public const string SHIELD = "shield";
	
	/// <summary>
	/// 粉色盾墙
	/// </summary>
	public const string SHIELD_Wall = "shieldWall";
	
	/// <summary>
	/// 子弹时间
	/// </summary>
	public const string BULLET_TIME = "bulletTime";
	
	/// <summary>
	/// 友情一发
	/// </summary>
	public const string USE_FRIEND = "useFriend";
	/// <summary>
	/// 那个什么矿石
	/// </summary>
	public const string BUFF = "buff";

	/// <summary>
	/// 召唤精灵
	/// </summary>
	public const string SUPPORT = "support";

	/// <summary>
	/// 召唤精灵作为技能表现
	/// </summary>
	public const string SUMMON_SUPPORT = "summonSupport";

	/// <summary>
	/// 强化子弹时间 boost 1
	/// </summary>
	public const string BOOST_BULLET_TIME = "boostBulletTime";
	
	/// <summary>
	/// 强化智能瞄准   boost 2
	/// </summary>
	public const string BOOST_SMART = "boostSmart";
	
	/// <summary>
	/// 强化击中连射 boost 3
	/// </summary>
	public const string BOOST_HIT_RUSH = "boostHitRush";
	
	/// <summary>
	/// Matches the "swapGirl" case in Skill.GetSkillIndependent.
	/// </summary>
	public const string SWAP_GIRL = "swapGirl";
}
