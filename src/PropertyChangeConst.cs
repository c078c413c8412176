/// <summary>
/// Defines unique integer codes for kinds of stat change, grouped into numeric bands by what they
/// touch: 101-110 base stats and their ratios, 201-242 attack, defence, hp and harm modifiers,
/// 401-454 combat chances, rates and status effects, and 501-510 role stats. No code is 0, the type
/// that CombatantProperty.ChangeProperty ignores. Most codes from 201 upward come in pairs of
/// neighbouring numbers whose names end in ADD and DEL.
/// </summary>
public class PropertyChangeConst 
{
    //this const int is used to change property when equip user
    public const int BASE_ATTACK = 101;
    public const int BASE_PHYSICAL_DEFENCE = 102;
    public const int BASE_ENERGY_DEFENCE = 103;
    public const int BASE_HP = 104;
    public const int BASE_DEFENCE = 105;
    public const int RATIO_ATTACK = 106;
    public const int RATIO_BASE_PHYSICAL_DEFENCE = 107;
    public const int RATIO_BASE_ENERGY_DEFENCE = 108;
    public const int RATIO_BASE_DEFENCE = 109;
    public const int RATIO_BASE_HP = 110;
    //和品质有关系
    public const int ATTACK_ADD = 201;
    public const int ATTACK_DEL = 202;
    public const int PHYSICAL_ATTACK_ADD = 203;
    public const int PHYSICAL_ATTACK_DEL = 204;
    public const int ENERGY_ATTACK_ADD = 205;
    public const int ENERGY_ATTACK_DEL = 206;
    public const int DEFENCE_ADD = 207;
    public const int DEFENCE_DEL = 208;
    public const int PHYSICAL_DEFENCE_ADD = 209;
    public const int PHYSICAL_DEFENCE_DEL = 210;
    public const int ENERGY_DEFENCE_ADD = 211;
    public const int ENERGY_DEFENCE_DEL = 212;
    public const int HP_ADD = 213;
    public const int HP_DEL = 214;
    //和品质比例有关
    public const int RATIO_ATTACK_ADD = 215;
    public const int RATIO_ATTACK_DEL = 216;
    public const int RATIO_PHYSICAL_ATTACK_ADD = 217;
    public const int RATIO_PHYSICAL_ATTACK_DEL = 218;
    public const int RATIO_ENERGY_ATTACK_ADD = 219;
    public const int RATIO_ENERGY_ATTACK_DEL = 220;
    public const int RATIO_DEFENCE_ADD = 221;
    public const int RATIO_DEFENCE_DEL = 222;
    public const int RATIO_PHYSICAL_DEFENCE_ADD = 223;
    public const int RATIO_PHYSICAL_DEFENCE_DEL = 224;
    public const int RATIO_ENERGY_DEFENCE_ADD = 225;
    public const int RATIO_ENERGY_DEFENCE_DEL = 226;
    public const int RATIO_HP_ADD = 227;
    public const int RATIO_HP_DEL = 228;
    //---------
    public const int FINAL_HARM_ADD = 229;
    public const int BEHARM_DEL = 230;
    public const int RATIO_FINAL_HARM_ADD = 231;
    public const int RATIO_FINAL_HARM_DEL = 232;
    public const int RATIO_BEHARM_DEL = 233;
    public const int RATIO_BEHARM_ADD = 234;
    public const int RATIO_FINAL_HARM_PHYSICAL_ADD = 235;
    public const int RATIO_FINAL_HARM_PHYSICAL_DEL = 236;
    public const int RATIO_FINAL_HARM_ENERGY_ADD = 237;
    public const int RATIO_FINAL_HARM_ENERGY_DEL = 238;
    public const int RATIO_BEHRAM_PHYSICAL_DEL = 239;
    public const int RATIO_BEHRAM_PHYSICAL_ADD = 240;
    public const int RATIO_BEHRAM_ENERGY_DEL = 241;
    public const int RATIO_BEHRAM_ENERGY_ADD = 242;
    //---------
    public const int POWER_MUL = 401;
    public const int CRITICAL = 402;
    public const int DODGE = 403;
    public const int WEAK_ATTACK = 404;
    public const int BE_WEAK_ATTACK_ADD = 405;
    public const int BE_WEAK_ATTACK_DEL = 406;
    public const int BE_CRITICAL_ATTACK_ADD = 407;
    public const int BE_CRITICAL_ATTACK_DEL = 408;
    public const int HARM_CRITICAL = 409;
    public const int HARM_WEAK = 410;
    //---------
    public const int RATIO_HARM_BURN_ADD = 411;
    public const int RATIO_HARM_BURN_DEL = 412;
    public const int HIT_RECOVER_MUL_ADD = 413;
    public const int HIT_RECOVER_MUL_DEL = 414;
    public const int RATIO_MOVE_SPEED_ADD = 415;
    public const int RATIO_MOVE_SPEED_DEL = 416;

    //--------
    public const int LIFE_REGEN_ADD = 417;
    public const int LIFE_REGEN_DEL = 418;
    public const int RATIO_LIFE_REGEN_ADD = 419;
    public const int RATIO_LIFE_REGEN_DEL = 420;
    public const int RATIO_WEAPON_HEAT_INCREASE_RATE_ADD = 421;
    public const int RATIO_WEAPON_HEAT_INCREASE_RATE_DEL = 422;
    public const int RATIO_WEAPON_HEAT_DECREASE_RATE_ADD = 423;
    public const int RATIO_WEAPON_HEAT_DECREASE_RATE_DEL = 424;
    public const int LIFE_STEAL_ADD = 425;
    public const int LIFE_STEAL_DEL = 426;
    public const int RATIO_LIFE_STEAL_ADD = 427;
    public const int RATIO_LIFE_STEAL_DEL = 428;
    public const int COOLING_DOWN_ADD = 429;
    public const int COOLING_DOWN_DEL = 430;
    public const int RATIO_COOLING_DOWN_ADD = 431;
    public const int RATIO_COOLING_DOWN_DEL = 432;
    public const int PROPBABILITY_POISON_REDUCE_ADD = 433;
    public const int PROPBABILITY_POISON_REDUCE_DEL = 434;
    public const int HARM_POISON_ADD = 435;
    public const int HARM_POISON_DEL = 436;
    public const int PROPBABILITY_BURN_REDUCE_ADD = 437;
    public const int PROPBABILITY_BURN_REDUCE_DEL = 438;
    public const int HARM_BURN_ADD = 439;
    public const int HARM_BURN_DEL = 440;
    public const int PROPBABILITY_THUNDER_REDUCE_ADD = 441;
    public const int PROPBABILITY_THUNDER_REDUCE_DEL = 442;
    public const int HARM_THUNDER_ADD = 443;
    public const int HARM_THUNDER_DEL = 444;
    public const int PROPBABILITY_ICE_REDUCE_ADD = 445;
    public const int PROPBABILITY_ICE_REDUCE_DEL = 446;
    public const int PROBABILITY_STUN_REDUCE_ADD = 447;
    public const int PROBABILITY_STUN_REDUCE_DEL = 448;
    public const int PROBABILITY_FREEZE_REDUCE_ADD = 449;
    public const int PROBABILITY_FREEZE_REDUCE_DEL = 450;
    public const int PROBABILITY_CONFUSION_REDUCE_ADD = 451;
    public const int PROBABILITY_CONFUSION_REDUCE_DEL = 452;
    public const int PROBABILITY_EXPLODE_REDUCE_ADD = 453;
    public const int PROBABILITY_EXPLODE_REDUCE_DEL = 454;
    //---role changes
    public const int ROLE_ATTACK_ADD = 501;
    public const int ROLE_PHYSICAL_DEFENCE_ADD = 502;
    public const int ROLE_ENERGY_DEFENCE_ADD = 503;
    public const int ROLE_HP_ADD = 504;
    public const int ROLE_DEFENCE_ADD = 505;

    public const int RATIO_ROLE_ATTACK_ADD = 506;
    public const int RATIO_ROLE_PHYSICAL_DEFENCE_ADD = 507;
    public const int RATIO_ROLE_ENERGY_DEFENCE_ADD = 508;
    public const int RATIO_ROLE_DEFENCE_ADD = 509;
    public const int RATIO_ROLE_HP_ADD = 510;
}
