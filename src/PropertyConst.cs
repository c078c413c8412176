/// <summary>
/// Holds the string constants used as property type identifiers; PropertyChangeManager hands them
/// to PropertyChange, and they reach the CombatantProperty add and remove methods as the type
/// argument. Only the string value travels, so an identifier and its value need not read alike:
/// DODGE sends "ratioDodge", HIT_RECOVER_MUL sends "ratioOverHit" and BEHRAM_PHYSICAL sends
/// "beharmPhysical". Because these are const fields, the C# compiler copies each value into every
/// assembly that uses it, so changing a value means recompiling those users too.
/// </summary>
public class PropertyConst
{
    public const string ROLE_ATTACK = "roleAttack";//使用角色攻击力以及自身属性和加成
    public const string ROLE_DEFENCE = "roleDefence";//使用防御属性以及自身属性和加成
    public const string ROLE_PHYSICAL_DEFENCE = "rolePhysicalDefence";//使用防御属性以及自身属性和加成物理抗性
    public const string ROLE_ENERGY_DEFENCE = "roleEnergyDefence";//使用防御属性以及自身属性和加成能量抗性
    public const string ROLE_HP = "roleHP";//使用血量属性以及自身属性和加成
    public const string ATTACK = "attack";//基础点
    public const string PHYSICAL_ATTACK = "physicalAttack";
    public const string ENERGY_ATTACK = "energyAttack";
    public const string DEFENCE = "defence";//基础点
    public const string PHYSICAL_DEFENCE = "physicalDefence";//百分比加成
    public const string ENERGY_DEFENCE = "energyDefence";
    public const string HP = "hp";//基础点
    public const string MOVE_SPEED = "moveSpeed";
    public const string MOVE_SPEED_X = "moveSpeedX";
    public const string MOVE_SPEED_Y = "moveSpeedY";
    public const string LIFE_REGEN = "lifeRegen";
    public const string WEAPON_HEAT_INCREASE_RATE = "weaponHeatIncreaseRate";//热量加成
    public const string WEAPON_HEAT_DECREASE_RATE = "weaponHeatDecreaseRate";
    public const string FINAL_HARM = "finalHarmChange";
    public const string FINAL_HARM_PHYSICAL = "finalHarmPhysicalChange";
    public const string FINAL_HARM_ENERGY = "finalHarmEnergyChange";
    public const string POWER_MUL = "powerMul";//伤害强度加成
    public const string CRITICAL = "critical";//暴击加成
    public const string HARM_CRITICAL = "harmCritical";//暴击伤害加成
    public const string DODGE = "ratioDodge";//闪避加成
    public const string WEAK_ATTACK = "weakAttack";//弱点加成
    public const string HARM_WEAK = "harmWeak";//弱点暴击加成
    public const string HIT_RECOVER_MUL = "ratioOverHit";//攻击触发回复
    public const string BE_CRITICAL_ATTACK = "ratioBeCriticalAttackChange";//被暴击加成
    public const string BE_WEAK_ATTACK = "ratioBeWeakAttackChange";//被打弱点加成
    public const string HARM_BURN = "harmBurnChange";//燃烧伤害加成
    public const string HARM_POISON = "harmPoisonChange";//中毒伤害加成
    public const string HARM_THUNDER = "harmThunderChange";//触电伤害加成
    public const string PROPBABILITY_BURN_REDUCE = "probabilityBurnDel";//燃烧概率减少
    public const string PROPBABILITY_POISON_REDUCE = "probabilityPoisonDel";//中毒概率减少
    public const string PROPBABILITY_THUNDER_REDUCE = "probabilityThunderDel";//触电概率减少
    public const string PROPBABILITY_ICE_REDUCE = "probabilityIceDel";//冰冻概率减少
    public const string PROBABILITY_STUN_REDUCE = "probabilityStunDel";//眩晕概率减少
    public const string PROBABILITY_WEAK_REDUCE = "probabilityWeakDel";//弱化概率减少
    public const string PROBABILITY_FREEZE_REDUCE = "probabilityFreezeDel";//冻结概率减少
    public const string PROBABILITY_CONFUSION_REDUCE = "probabilityConfusionDel";//混乱概率减少
    public const string PROBABILITY_EXPLODE_REDUCE = "probabilityExplodeDel";//爆炸概率减少
   
    public const string BEHARM = "beharmChange";//基础受到伤害增高减少
    public const string BEHRAM_PHYSICAL = "beharmPhysical";
    public const string BEHRAM_ENERGY = "beharmEnergy";
    public const string LIFE_STEAL = "lifeSteal";//生命窃取
    public const string COOLING_DOWN = "coolingDown";//冷却时间
}
