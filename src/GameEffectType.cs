using UnityEngine;

public class GameEffectType
{
	public const int STUN = 1;//击晕
	public const int CONFUSION = 2;//困惑
	public const int IMMOBILIZE = 3;//定身
	public const int LIGHTNING = 4;//雷电
	public const int BURN = 5;//灼烧
	public const int PROPERTY_INCREASE = 6;//属性增加
	//治疗效果
	public const int RESTORE = 7;
	public const int RESTORE_PROPORTION = 8;
	//伤害效果
	public const int DAMAGE = 9;
	public const int POWER_DAMAGE = 10;
	
	//行动相关
	public const int SLOW = 11;//减速
	public const int SPEED_UP = 12;//加速
	public const int PROPERTY_DECREASE = 13;//属性减少
	public const int INVINCIBLE = 14;//无敌
	public const int DAMAGE_AURA = 15;//范围伤害

	public const int DAMAGE_REBOUND = 16;	//伤害回弹
	public const int EVENT_TRIGGER = 17;	//事件触发，如击飞、击倒
	public const int SHIELD = 18;	//护盾
	public const int FREEZING = 19;	//冻住
	
	public const int CONDITION_TRIGGER = 20; //满足某项条件，执行技能
	/// <summary>
	/// The explosion first appears under the hit target, which then becomes the centre of area
	/// damage around it.
	/// </summary>
	public const int EXPLODE = 21; //爆炸 首先在受创			者脚下爆炸，然后成为爆炸中心点对周围产生爆炸伤害
	
	/// <summary>
	/// This value is kept well outside the single effect codes so that it is never mistaken for
	/// one.
	/// </summary>
	public const int GROUP = 1000;
}
