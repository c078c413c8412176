using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// Works out the attack, defense and hp that the player's girl in a battle slot shows: her level
/// row with her affection bonus, plus the core addition and her equipment.
/// </summary>
public class RoleInfoBusinessObject : BaseBusinessObject
{
    private CommandChannel _channel;

    public RoleInfoBusinessObject(CommandChannel channel)
    {
        _channel = channel;
    }

    /// <summary>
    /// For the girl in the given battle slot at that level: totals under "attack", "defense" and
    /// "hp", and the role-only parts (level row scaled by affection 506/510 % plus 501/504 flat)
    /// under "roleattack", "roledefense" and "rolehp". Empty equipment slots (id 0) add nothing;
    /// weapons add attack, the outfit defense and hp, the addon hp.
    /// </summary>
    public Dictionary<string, int> getAttackDefenseHPCount(int level, ProtoGirlStatus status)
    {
        GirlBusinessObject girlBusiness = (GirlBusinessObject)_channel.PostCommand("getBusiness", "girl");
        CoreAdditionBusinessObject coreBusiness = (CoreAdditionBusinessObject)_channel.PostCommand("getBusiness", "coreAddition");
        ProtoUserGirl girl = girlBusiness.GetGirlById(girlBusiness.currentBattleGirlsID[status]);
        Dictionary<int, int> likeProp = girlBusiness.GetGirlLikeProp(girl.girlID, girl.favorLevel);

        int baseAttack = 0, baseDefense = 0, baseHp = 0;
        Dictionary<int, RolelevelData> rolelevelDatas = (Dictionary<int, RolelevelData>)_channel.PostCommand("getSystemDataList", 60);
        foreach (RolelevelData rolelevelData in rolelevelDatas.Values)
        {
            if (rolelevelData.roleID == girl.girlID && rolelevelData.level == level)
            {
                baseAttack = rolelevelData.attack;
                baseDefense = rolelevelData.physicalDefence;
                baseHp = rolelevelData.hp;
                break;
            }
        }
        int roleAttack = Convert.ToInt32(baseAttack * (1 + likeProp[506] * 0.01) + likeProp[501]);
        int roleHp = Convert.ToInt32(baseHp * (1 + likeProp[510] * 0.01) + likeProp[504]);

        int attack = roleAttack + coreBusiness.coreAddition.attack;
        int defense = baseDefense + coreBusiness.coreAddition.defence;
        int hp = roleHp + coreBusiness.coreAddition.hp;
        if (girl.weapon1 != 0)
        {
            attack += ((WeaponData)_channel.PostCommand("getSystemData", 74, girl.weapon1)).attack;
        }
        if (girl.weapon2 != 0)
        {
            attack += ((WeaponData)_channel.PostCommand("getSystemData", 74, girl.weapon2)).attack;
        }
        if (girl.outfit != 0)
        {
            OutfitData outfitData = (OutfitData)_channel.PostCommand("getSystemData", 47, girl.outfit);
            defense += outfitData.defence;
            hp += outfitData.hp;
        }
        if (girl.addons != 0)
        {
            hp += ((AddonsData)_channel.PostCommand("getSystemData", 1, girl.addons)).hp;
        }

        Dictionary<string, int> result = new Dictionary<string, int>();
        result["attack"] = attack;
        result["defense"] = defense;
        result["hp"] = hp;
        result["roleattack"] = roleAttack;
        result["roledefense"] = baseDefense;
        result["rolehp"] = roleHp;
        return result;
    }
}
