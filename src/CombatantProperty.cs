/*
 * Holds one combatant's combat stats as named entries in a PropertysManager and turns them into
 * the final numbers combat reads. The constructor registers every stat name. GetProperty then
 * fills those stats from level, monster, outfit, addon, weapon, core, slot and favor data, storing
 * each contribution under its own source key so it can later be removed by that key. Buffs come in
 * through the Add/Remove wrappers, which scale percent ratios by 1/100, or through ChangeProperty,
 * which hands coded changes to a PropertyChangeManager. Getters such as FinalPhysicalAttack
 * combine several entries and clamp the result, and the manager's change notifications are
 * forwarded through OnPropertyChange.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.armorGirls.sprite.otaku.combatantProperty;

public class CombatantProperty
{
	private CombatantInfo _combatantInfo;
	private CommandChannel _channel;
	private PropertysManager proManager;
    private PropertyChangeManager changeManager;

    /// <summary>
    /// Creates an empty manager and a change manager, then registers every stat name. The getters
    /// below find properties by these exact strings, so renaming an entry here means renaming each
    /// of its uses too.
    /// </summary>
    public CombatantProperty(CombatantInfo combatantInfo,CommandChannel channel)
    {
        _combatantInfo = combatantInfo;
        _channel = channel;
        proManager = new PropertysManager();
        // The change manager is given this instance; ChangeProperty and Removechange forward to
        // it.
        changeManager = new PropertyChangeManager(this);
        //get out property
        proManager.AddProperty("roleAttack", 0, 0);
        proManager.AddProperty("roleDefence", 0, 0);
        proManager.AddProperty("rolePhysicalDefence", 0, 0);
        proManager.AddProperty("roleEnergyDefence", 0, 0);
        proManager.AddProperty("roleHP", 0, 0);

        proManager.AddProperty("attack", 0, 0);
        proManager.AddProperty("physicalAttack", 0, 0);
        proManager.AddProperty("energyAttack", 0, 0);
        proManager.AddProperty("defence", 0, 0);
        proManager.AddProperty("physicalDefence", 0, 0);
        proManager.AddProperty("energyDefence", 0, 0);
        proManager.AddProperty("hp", 0, 0);

        proManager.AddProperty("moveSpeed", 4, 0, float.MaxValue, 0.1f, float.MaxValue);
        proManager.AddProperty("moveSpeedX", 1f, 0, float.MaxValue, 0.01f, float.MaxValue);
        proManager.AddProperty("moveSpeedY", 1f, 0, float.MaxValue, 0.01f, float.MaxValue);
		proManager.AddProperty("lifeRegen", 0, 0);
        proManager.AddProperty("weaponHeatIncreaseRate", 1f, 0);
        proManager.AddProperty("weaponHeatDecreaseRate", 1f, 0);
        proManager.AddProperty("finalHarmChange", 0, 0);
        proManager.AddProperty("finalHarmPhysicalChange", 0, 0);
        proManager.AddProperty("finalHarmEnergyChange", 0, 0);

        //partly property
        proManager.AddProperty("powerMul", 100, 0);
        proManager.AddProperty("critical", 5, 0, 100);
        proManager.AddProperty("harmCritical", 50, 0);
        proManager.AddProperty("ratioDodge", 0, 0, 100);
        proManager.AddProperty("weakAttack", 0, 0, 100);
        proManager.AddProperty("harmWeak", 30, 0);
        proManager.AddProperty("ratioOverHit", 100,0);
        proManager.AddProperty("beharmChange", 0, 0);
        proManager.AddProperty("beharmPhysical", 0, 0);
        proManager.AddProperty("beharmEnergy", 0, 0);

        proManager.AddProperty("ratioBeCriticalAttackChange", 0, 0);
        proManager.AddProperty("ratioBeWeakAttackChange", 0, 0);

        proManager.AddProperty("harmBurnChange", 0, 0);
        proManager.AddProperty("harmPoisonChange", 0, 0);
        proManager.AddProperty("harmThunderChange", 0, 0);

        proManager.AddProperty("probabilityPoisonDel", 0, 0);
        proManager.AddProperty("probabilityBurnDel", 0, 0);
        proManager.AddProperty("probabilityThunderDel", 0, 0);
        proManager.AddProperty("probabilityIceDel", 0, 0);
        proManager.AddProperty("probabilityStunDel", 0, 0);
        proManager.AddProperty("probabilityFreezeDel", 0, 0);
        proManager.AddProperty("probabilityConfusionDel", 0, 0);
        proManager.AddProperty("probabilityWeakDel", 0, 0);
        proManager.AddProperty("probabilityExplodeDel", 0, 0);

        proManager.AddProperty("lifeSteal", 0,0);
        proManager.AddProperty("coolingDown", 0,0,float.MaxValue,float.MinValue);

        // Hooked up after all registrations, so the handler is not attached while they run; from
        // here on, manager change events reach PropertyChangeHanlder.
        proManager.OnPropertyChange = PropertyChangeHanlder;
    }

    //-----------remove listener and destroy objects-----------
    private object DestroySceneHandler(params object[] values)
    {
        // Unregisters while _channel is still set, because the call needs it. Once this method
        // finishes, proManager and changeManager are null, so any later getter or Add/Remove call
        // on this instance throws NullReferenceException.
        _channel.RemoveDataListener("eventOnDestroyScene", DestroySceneHandler);
        proManager.Destroy();
        _channel = null;
        _combatantInfo = null;
        proManager = null;
        changeManager = null;
        _outfitData = null;
        _addonsData = null;
        _weaponData = null;
        _roleLevelData = null;
        _monsterLevelData = null;
        _monsterData = null;
        return null;
    }

    private void PropertyChangeHanlder(object keyObj, float value)
    {
        // The manager reports keys as object. The cast throws InvalidCastException if a non-string
        // key arrives, so OnPropertyChange subscribers always receive a string.
        string key = (string)keyObj;
        if (OnPropertyChange != null)
        {
            OnPropertyChange(key, value);
        }
    }

    //-------add basic property's constant value object-----------
    public void AddBasicPropertyValue(object type, object key, float value, string text = null)
    {
        // Stores value under the pair (type, key): type names the stat, such as "hp", and key tags
        // the source, such as "__outfitPro0". RemoveBasicPropertyValue must be given the same pair
        // to undo it.
        proManager.AddBasicPropertyValue(type, key, value);
        ShowText(text);
    }

    //-------remove basic property's constant value object,it will return false when it doesn't contain it-----------
    public bool RemoveBasicPropertyValue(object type, object key)
    {
        return proManager.RemoveBasicPropertyValue(type, key);
    }

    /* add an extra object which need to calculate value  property    *type:can only be some kind of property object,string
    *key:a unique key add to property,it can be any type of object,object
    *value:add value or multi value
    *text:the text to show when this property object has change,it can be null(menu use)
    */
    public void AddExtraPropertyValue(object type, object key, float value, string text = null)
    {
        proManager.AddExtraPropertyValue(type, key, value);
        ShowText(text);
    }

    //-----------check and return whether extra property contain specified object-----------
    public bool HasExtraPropertyValue(object type, object key)
    {
        return proManager.HasExtraPropertyValue(type, key);
    }

    //-----------remove an extra object in property,it will return false when it doesn't contain it-----------
    public bool RemoveExtraPropertyValue(object type, object key)
    {
        return proManager.RemoveExtraPropertyValue(type, key);
    }

    //-----------add multi value in percent-----------
    public void AddBasicPropertyRatio(object type, object key, float value, string text = null)
    {
        // Callers pass percent and the manager receives a fraction: 20 is stored as 0.2 and -15 as
        // -0.15. The division is float, so small percentages are not truncated to 0.
        proManager.AddBasicPropertyRatio(type, key, value / 100);
        ShowText(text);
    }

    //-----------remove property's multi value object,it will return false when it doesn't contain it-----------
    public bool RemoveBasicPropertyRatio(object type, object key)
    {
        return proManager.RemoveBasicPropertyRatio(type, key);
    }

    //-----------add an ratio object which need to calculate value-----------
    public void AddPropertyRatio(object type, object key, float value, string text = null)
    {
        // Uses the same percent-to-fraction scaling as AddBasicPropertyRatio. GetProperty passes
        // (maxHP - 1) * 100 here, which arrives in the manager as maxHP - 1.
        proManager.AddPropertyRatio(type, key, value / 100);
        ShowText(text);
    }

    //-----------check if there is a specified ratio object-----------
    public bool HasPropertyRatio(object type, object key)
    {
        return proManager.HasPropertyRatio(type, key);
    }

    //-----------remove an ratio object from property,it will return false when it doesn't contain it-----------
    public bool RemovePropertyRatio(object type, object key)
    {
        return proManager.RemovePropertyRatio(type, key);
    }

    //-----------get property value-----------
    public float GetPropertyValue(string proName)
    {
        return proManager.GetPropertyValue(proName);
    }

    /// <summary>
    /// Unlike GetPropertyValue, this reads only the ratio part of the named property, through its
    /// PropertyValue object.
    /// </summary>
    public float GetPropertyRatio(string proName)
    {
        return proManager.GetProperty(proName).GetRatioValue();
    }

    private void ShowText(string text)
    {
        //*show text in game
        if (text == null)
            return;
        // Needs both a text and a subscriber; if either is missing, the call does nothing.
        if (ShowTextFun != null)
            ShowTextFun(text);
    }

    public void ChangeProperty(int type, object key, float value)
    {
        // Type 0 and value 0 are dropped here, so items whose specialType or specialValue is 0
        // register no change. No PropertyChangeConst code is 0.
        if (type == 0||value==0)
            return;
        changeManager.ChangeProperty(type, key, value);
    }

    public void Removechange(int type, object key)
    {
        // Only type 0 is filtered here, so removing a change that was skipped for value 0 still
        // reaches the change manager.
        if (type == 0)
            return;
        changeManager.RemoveChange(type, key);
    }

    public int TotalMHP
    {
        get
        {
            // A monster whose maxHP is exactly 0 reports 1 without reading any property.
            if (_monsterData != null)
            {
                if (_monsterData.maxHP == 0f)
                    return 1;
            }
            PropertyValue roleHP = proManager.GetProperty("roleHP");
            PropertyValue hp = proManager.GetProperty("hp");
            // Combines the gear/buff hp entry with the level-based roleHP, truncates toward zero
            // and floors the result at 1. For example, a combined 99.7 gives 99 and a combined -20
            // gives 1.
            int total = (int)(hp.Combine(roleHP).Value);
            return Mathf.Max(1, total);
        }
    }
    private int OldMHP
    {
        get { return _oldMHP; }
    }

    public int LifeRegen
    {
        get
        {
            // Returns only the flat (extra) part of lifeRegen, truncated to int; LifeRegenRate
            // reads the ratio part.
            return (int)proManager.GetPropertyExtraValue("lifeRegen");
        }
    }

    public float LifeRegenRate
    {
        get
        {
            // Returns the ratio minus 1, never below 0: a ratio of 1.25 gives 0.25 and a ratio of
            // 0.8 gives 0.
            return Mathf.Max(0f, proManager.GetPropertyRatio("lifeRegen") - 1f);
        }
    }

    public void GetMHP()
    {
        // Records the current total as the baseline. The JudageMHP call right after compares
        // against that same value, so it posts nothing unless TotalMHP changes between the two
        // reads.
        _oldMHP=TotalMHP;
        JudageMHP();
    }

    public void JudageMHP()
    {
        // _oldMHP is written only by GetMHP, so each call measures the change since the last
        // GetMHP. For example, a baseline of 100 and a current total of 130 posts setMHP with the
        // combatant id, 30 and 130.
        if (_oldMHP!=TotalMHP)
        { 
            _channel.PostCommand("setMHP", _combatantInfo.id, TotalMHP-_oldMHP, TotalMHP);        
        }
    }

    public int FinalPhysicalAttack
    {
        get {
            PropertyValue roleAttack = proManager.GetProperty("roleAttack");
            PropertyValue attack = proManager.GetProperty("attack");
            PropertyValue pAttack = proManager.GetProperty("physicalAttack");
            // Combines shared attack, physicalAttack and the level-based roleAttack, truncates the
            // sum and floors it at 1, so this never returns 0 or less.
            int total = (int)(attack.Combine(pAttack, roleAttack)).Value;
            return Mathf.Max(1,total);
        }
    }

    public float PowerRatio
    {
        get { 
            return proManager.GetPropertyValue("powerMul") / 100;
        }
    }
    
    public int FinalEnergyAttack
    {
        get {
            PropertyValue roleAttack = proManager.GetProperty("roleAttack");
            PropertyValue attack = proManager.GetProperty("attack");
            PropertyValue eAttack = proManager.GetProperty("energyAttack");
            // Energy counterpart of FinalPhysicalAttack: energyAttack replaces physicalAttack,
            // with the same floor of 1.
            int total = (int)(attack.Combine(eAttack, roleAttack)).Value;
            return Mathf.Max(1, total);
        }
    }

    public int FinalPhysicalDefence
    {
        get {
            PropertyValue roleDef = proManager.GetProperty("roleDefence");
            PropertyValue rolePhyDef = proManager.GetProperty("rolePhysicalDefence");
            PropertyValue def = proManager.GetProperty("defence");
            PropertyValue pDef = proManager.GetProperty("physicalDefence");
            // Combines shared and physical defence from both gear/buffs and level. Unlike attack,
            // the floor here is 0, so defence can be exactly zero.
            int total = (int)(def.Combine(pDef, roleDef, rolePhyDef)).Value;
            return Mathf.Max(0, total);
        }
    }
    
    public int FinalEnergyDefence
    {
        get {
            PropertyValue roleDef = proManager.GetProperty("roleDefence");
            PropertyValue roleEnDef = proManager.GetProperty("roleEnergyDefence");
            PropertyValue def = proManager.GetProperty("defence");
            PropertyValue eDef = proManager.GetProperty("energyDefence");
            // Same as FinalPhysicalDefence, using the energy entries.
            int total = (int)(def.Combine(eDef, roleDef, roleEnDef)).Value;
            return Mathf.Max(0, total);
        }
    }

    public float HarmCritical
    {
        get {
            return proManager.GetPropertyValue("harmCritical") / 100;
        }
    }
    public int CriticalRatio
    {
        get {
            // Truncated to int, so a critical value of 7.9 reads as 7.
            return (int)proManager.GetPropertyValue("critical");
        }
    }
    public float HarmWeakAttack
    {
        get {
            return proManager.GetPropertyValue("harmWeak") / 100;
        }
    }
    public int WeakAttackRatio
    {
        get {
            return (int)proManager.GetPropertyValue("weakAttack");
        }
    }
    public int DodgeRatio
    {
        get {
            return (int)proManager.GetPropertyValue("ratioDodge");
        }
    }

    public int GetPhysicalHarmChange(int harm,CombatantProperty beAttackerPro)
    {
        // Mixes this attacker's outgoing modifiers with the target's incoming ones taken from
        // beAttackerPro, which must not be null. The other instance's private proManager is
        // reachable because both objects are the same class.
        PropertyValue finalAndBe = proManager.GetProperty("finalHarmChange");
        PropertyValue typeFinalAndBe = proManager.GetProperty("finalHarmPhysicalChange");
        PropertyValue beFinal = beAttackerPro.proManager.GetProperty("beharmChange");
        PropertyValue beTypeFinal = beAttackerPro.proManager.GetProperty("beharmPhysical");
        PropertyValue totalHarm = finalAndBe.Combine(typeFinalAndBe, beFinal, beTypeFinal);
        // The combined ratio scales the raw harm, then the combined flat part is added, and the
        // result is truncated and floored at 1. For example, harm 100 with ratio 1.2 and extra -5
        // gives 115, and any result of 0 or less becomes 1.
        int value = (int)(harm * totalHarm.GetRatioValue() + totalHarm.GetExtraValue());
        return Mathf.Max(1, value);
    }
    /// <summary>
    /// Same formula as GetPhysicalHarmChange, using finalHarmEnergyChange and beharmEnergy.
    /// </summary>
    public int GetEnergyHarmChange(int harm, CombatantProperty beAttackerPro)
    {
        PropertyValue finalAndBe = proManager.GetProperty("finalHarmChange");
        PropertyValue typeFinalAndBe = proManager.GetProperty("finalHarmEnergyChange");
        PropertyValue beFinal = beAttackerPro.proManager.GetProperty("beharmChange");
        PropertyValue beTypeFinal = beAttackerPro.proManager.GetProperty("beharmEnergy");
        PropertyValue totalHarm = finalAndBe.Combine(typeFinalAndBe, beFinal, beTypeFinal);
        int value = (int)(harm * totalHarm.GetRatioValue() + totalHarm.GetExtraValue());
        return Mathf.Max(1, value);
    }

    /// <summary>
    /// Unlike the two methods above, this reads both outgoing and incoming modifiers from this one
    /// instance and returns the combined PropertyValue rather than a number, so callers apply it
    /// themselves.
    /// </summary>
    public PropertyValue GetFinalHarmChange(int damageType)
    {
        PropertyValue finalAndBe = proManager.GetProperty("finalHarmChange");
        PropertyValue beFinal = proManager.GetProperty("beharmChange");

        PropertyValue typeFinalAndBe = null;
        PropertyValue beTypeFinal = null;
        // 1 selects the physical entries and 2 the energy entries. 10 returns only the two shared
        // entries. Any other value logs an error and returns null, so callers must handle null.
        switch (damageType)
        {
            case 1 :
                typeFinalAndBe = proManager.GetProperty("finalHarmPhysicalChange");
                beTypeFinal = proManager.GetProperty("beharmPhysical");
                break;
            case 2 :
                typeFinalAndBe = proManager.GetProperty("finalHarmEnergyChange");
                beTypeFinal = proManager.GetProperty("beharmEnergy");
                break;
            //*monster skill
            case 10 :
                return finalAndBe.Combine(beFinal);
            default :
                Debug.LogError("没有伤害类型为"+damageType+"的伤害！");
                return null;
        }

        PropertyValue totalHarm = finalAndBe.Combine(beFinal, typeFinalAndBe, beTypeFinal);
        return totalHarm;
    }

    public float SpeedRatio
    {
        get {
            // Returns only the ratio part of moveSpeed; the flat base set at registration is not
            // included.
            return proManager.GetProperty("moveSpeed").GetRatioValue();
        }
    }
    /// <summary>
    /// 增加的生命值
    /// </summary>
    public float LifeSteal
    {
        get
        {
            return proManager.GetPropertyValue("lifeSteal");
        }
    }
    /// <summary>
    /// 2表示增加了50%，1.5表示增加了25%，1表示增加了0%
    /// </summary>
    public float LifeStealRaito
    {
        get
        {
            // Returns the ratio minus 1, so a ratio of 1 gives 0 and a ratio of 1.5 gives 0.5.
            return proManager.GetProperty("lifeSteal").GetRatioValue() -1;
        }
    }
    /// <summary>
    /// 小于1表示降低技能cd比例，大于1表示增加技能cd比例，0.6表示降低40%，1表示降低0%
    /// </summary>
    public float CoolingDownRaito
    {
        get
        {
            // Also the ratio minus 1: a ratio of 0.6 gives -0.4 and a ratio of 1.2 gives 0.2.
            return proManager.GetProperty("coolingDown").GetRatioValue() - 1f;
        }
    }
    //---------
    public float HeatIncreaseRate
    {
        get
        {
            // Returns the raw ratio, without subtracting 1 as LifeStealRaito and CoolingDownRaito
            // do.
            return proManager.GetPropertyRatio("weaponHeatIncreaseRate");
        }
    }
    public float HeatDecreaseRate
    {
        get
        {
            return proManager.GetPropertyRatio("weaponHeatDecreaseRate");
        }
    }
    /// <summary>
    /// get property from all logical filed object
    /// </summary>
    public void GetProperty(Combatant combatant,int combatantType)
    {
        // Each source writes under its own key (__roleProp, __monsterResistance, __outfitPro0,
        // __corePro and so on), so one source can be removed without touching the others. A PERSON
        // gets its level stats in the role* entries only.
        if (combatantType == CombatantType.PERSON)
        {
            _roleLevelData = _combatantInfo.roleLevelData;
            AddBasicPropertyValue("roleAttack", "__roleProp", _roleLevelData.attack);
            AddBasicPropertyValue("rolePhysicalDefence", "__roleProp", _roleLevelData.physicalDefence);
            AddBasicPropertyValue("roleEnergyDefence", "__roleProp", _roleLevelData.energyDefence);
            AddBasicPropertyValue("roleHP", "__roleProp", _roleLevelData.hp);
        }
        else if (combatantType == CombatantType.MONSTER)
        {
            // Set for every monster before the camp checks. The resistance lookup and
            // CheckMonsterHasDamageReduction both read it, so a null monsterData fails there.
            _monsterData = _combatantInfo.monsterData;
            //如果怪物阵营是玩家，或者是友军，那么就加上数值
            if(combatant.info.camp == 1 || combatant.info.camp == 2 || combatant.info.name.IndexOf("友军") >= 0)
            {
                _monsterLevelData = _combatantInfo.monsterLevelData;
                AddBasicPropertyValue("attack", "__roleProp", _monsterLevelData.attack);
                AddBasicPropertyValue("hp", "__roleProp", _monsterLevelData.hp);
                // maxHP acts as an hp multiplier: maxHP 1.5 gives (1.5 - 1) * 100 = 50, which
                // AddPropertyRatio turns back into a 0.5 ratio.
                AddPropertyRatio("hp", "__roleProp", (_monsterData.maxHP - 1) * 100);
                AddBasicPropertyValue("physicalDefence", "__roleProp", _monsterLevelData.physicalDefence);
                AddBasicPropertyValue("energyDefence", "__roleProp", _monsterLevelData.energyDefence);
                // The reductions are negated, so a positive attackReduction lowers the
                // beharmPhysical ratio. They are stored under _hitrecoverPropertyKey, the key
                // CheckMonsterHasDamageReduction checks, so that method sees them as already
                // present and does not add them again.
                AddPropertyRatio("beharmPhysical", _hitrecoverPropertyKey, -_monsterData.attackReduction);
                AddPropertyRatio("beharmEnergy", _hitrecoverPropertyKey, -_monsterData.powerReduction);
            }
            //是玩家阵营，则取玩家的属性
            else if(combatant.info.camp == 0)
            {
                // A camp 0 monster copies finished totals from the battle field's PlayerProperty.
                // Monsters outside camps 0, 1 and 2 whose name lacks the marker text get no level
                // stats at all.
                BattleFieldBusinessObject battleField = (BattleFieldBusinessObject)_channel.PostCommand("getBusiness","battleField");
                AddBasicPropertyValue("physicalAttack", "__roleProp", battleField.PlayerProperty.finalPhysicalAttack);
                AddBasicPropertyValue("energyAttack", "__roleProp", battleField.PlayerProperty.finalEnergyAttack);
                AddBasicPropertyValue("hp", "__roleProp", battleField.PlayerProperty.playerTotalHP);
            }

            // Looked up for every monster by monsterType, regardless of camp. The result is cast
            // with as, so a result of the wrong type is treated the same as a missing entry.
            ResistanceData resistanceData = _channel.PostCommand("getSystemData", 56, _monsterData.monsterType) as ResistanceData;
            if (resistanceData == null)
            {
                Debug.LogError("未找到抗性数据!怪物id:" + _monsterData.id + "   怪物类型:" + _monsterData.monsterType);
            }
            else
            {
                // Resistances are added as flat (extra) values, not as ratios; if the lookup
                // fails, none of these entries is added.
                AddExtraPropertyValue("harmBurnChange", "__monsterResistance", resistanceData.fire);
                AddExtraPropertyValue("harmPoisonChange", "__monsterResistance", resistanceData.poison);
                AddExtraPropertyValue("harmThunderChange", "__monsterResistance", resistanceData.thunder);
                
                AddExtraPropertyValue("probabilityStunDel", "__monsterResistance", resistanceData.dizziness);
                AddExtraPropertyValue("probabilityConfusionDel", "__monsterResistance", resistanceData.chaos);
                AddExtraPropertyValue("probabilityFreezeDel", "__monsterResistance", resistanceData.freeze);
                AddExtraPropertyValue("probabilityIceDel", "__monsterResistance", resistanceData.ice);
                AddExtraPropertyValue("probabilityWeakDel", "__monsterResistance", resistanceData.weakness);
                AddExtraPropertyValue("probabilityExplodeDel", "__monsterResistance", resistanceData.explode);
            }
        }
        //!!!---pro from outfit---!!!
        for (int i = 0; i < _combatantInfo.OutfitCount(); i++)
        {
            // Each slot index produces its own key, so two outfits do not replace each other.
            // After the loop, _outfitData holds only the last outfit.
            OtakuOutfitInfo outfit = _combatantInfo.GetOutfitInfo(i);
            _outfitData = outfit.localFileData;
            AddBasicPropertyValue("hp", "__outfitPro" + i, _outfitData.hp);
            AddBasicPropertyValue("defence", "__outfitPro" + i, _outfitData.defence);
            // This change key also embeds specialType; for example, type 201 in slot 0 gives
            // "__outfitPro2010".
            ChangeProperty(_outfitData.specialType, "__outfitPro" + _outfitData.specialType + i, _outfitData.specialValue);
        }
        //!!!---pro from addons---!!!
        for (int i = 0; i < _combatantInfo.AddonsCount(); i++)
        {
            OtakuAddonsInfo addons = _combatantInfo.GetAddonsInfo(i);
            _addonsData = addons.localFileData;
            AddBasicPropertyValue("hp", "__addonsPro" + i, _addonsData.hp);
            // The base hp and the coded change share the key "__addonsPro" + i, but they are added
            // through different calls.
            ChangeProperty(_addonsData.specialType, "__addonsPro" + i, _addonsData.specialValue);
        }
        //!!!---pro from weapon---!!!
        if (combatantType == CombatantType.PERSON)
        {
            // Weapons are read only for PERSON combatants; weapons listed for a monster add
            // nothing.
            for (int i = 0; i < _combatantInfo.WeaponCount(); i++)
            {
                OtakuWeaponInfo weapon = _combatantInfo.GetWeaponInfo(i);
                _weaponData = weapon.localFileData;
                AddBasicPropertyValue("attack", "__weaponPro" + i, _weaponData.attack);
                ChangeProperty(_weaponData.specialType, "__weaponPro" + i, _weaponData.specialValue);
            }
        }

        if (combatantType == CombatantType.PERSON)
        {
            //!!!----pro from core----!!!
            if (_combatantInfo.ownerType == "own")
            {   
                //自己的核心
                CoreAdditionBusinessObject coreAddition = (CoreAdditionBusinessObject)_channel.PostCommand("getBusiness", "coreAddition");
                // Only a combatant whose ownerType is exactly "own" reads the local core, slot and
                // favor data; any other value takes the employ branch.
                AddBasicPropertyValue("attack", "__corePro", coreAddition.coreAddition.attack);
                AddBasicPropertyValue("defence", "__corePro", coreAddition.coreAddition.defence);
                AddBasicPropertyValue("hp", "__corePro", coreAddition.coreAddition.hp);
                //卡槽为角色带来的属性
                GirlBusinessObject gbo = (GirlBusinessObject)_channel.PostCommand("getBusiness", "girl");
                Dictionary<string, int> slotProperty = gbo.GetGirlSlotProperty(combatant.info.roleID);
                // The dictionary indexer throws KeyNotFoundException if atk, def, hp or dmgr is
                // absent. dmgr is negated into beharmChange, so 10 becomes a flat -10.
                AddBasicPropertyValue("attack", "__slotPro", slotProperty["atk"]);
                AddBasicPropertyValue("defence", "__slotPro", slotProperty["def"]);
                AddBasicPropertyValue("hp", "__slotPro", slotProperty["hp"]);
                AddExtraPropertyValue("beharmChange", "__slotPro", -slotProperty["dmgr"]);
                //角色好感等级带来的属性
                int favorLevel = gbo.GetGirlById(combatant.info.roleID).favorLevel;
                Dictionary<int, int> likeProp = gbo.GetGirlLikeProp(combatant.info.roleID, favorLevel);
                // Every favor entry uses the same key "__girlLike" and differs only by change
                // type.
                foreach (KeyValuePair<int, int> kvp in likeProp)
                {
                    ChangeProperty(kvp.Key, "__girlLike", kvp.Value);
                }
                BattleFieldBusinessObject battleBusiness = (BattleFieldBusinessObject)
                    _channel.PostCommand("getBusiness", "battleField");
                // Runs after every addition above, so the object it receives already carries the
                // core, slot and favor values.
                battleBusiness.SavePlayerFinalProperty(this);
            }
            //派遣出去的核心
            else
            {
                EmployBusinessObject employBusiness = (EmployBusinessObject)_channel.PostCommand("getBusiness", "employ");
                int employID = employBusiness.currentEmployID;
                // Uses whatever currentEmployID holds. Only core stats are added here, with no
                // slot or favor bonuses.
                RalriBex.ArmorGirl.Protocol.ProtoUserFriend employPlayer = employBusiness.GetEmployById(employID);
                AddBasicPropertyValue("attack", "__corePro", employPlayer.core.attack);
                AddBasicPropertyValue("defence", "__corePro", employPlayer.core.defence);
                AddBasicPropertyValue("hp", "__corePro", employPlayer.core.hp);
            }
        }
    }

    public void CheckMonsterHasDamageReduction(Combatant combatant, bool isAddProperty)
    {
        // GetProperty must have set _monsterData first, or the add branch throws. Non-monsters
        // return immediately.
        int combatantType = combatant.info.combatantType;
        //如果不是怪物，不添加这种buff
        if (combatantType != CombatantType.MONSTER)
        {
            return;
        }
        else
        {
            string resistanceKey = _hitrecoverPropertyKey;
            //需要加上后效
            if (isAddProperty)
            {
                // Only the physical entry is checked, but here the physical and energy entries are
                // always added and removed as a pair.
                if (!HasPropertyRatio("beharmPhysical", resistanceKey))
                {
                    AddPropertyRatio("beharmPhysical", resistanceKey, -_monsterData.attackReduction);
                    AddPropertyRatio("beharmEnergy", resistanceKey, -_monsterData.powerReduction);
                }
            }
            //需要去除后效
            else
            {
                if (HasPropertyRatio("beharmPhysical", resistanceKey))
                {
                    RemovePropertyRatio("beharmPhysical", resistanceKey);
                    RemovePropertyRatio("beharmEnergy", resistanceKey);
                }
            }
        }
    }

    /// <summary>
    /// Display callback used by ShowText; while it is null, texts are dropped.
    /// </summary>
    public System.Action<string> ShowTextFun;
    private float _totalAttack;
    private float _totalDefine;
    private float _totalMHP;
    /// <summary>
    /// Source key that GetProperty and CheckMonsterHasDamageReduction share for the monster
    /// damage-reduction ratios.
    /// </summary>
    private string _hitrecoverPropertyKey = "__hitRecoverReduction";
    private OutfitData _outfitData;
    private AddonsData _addonsData;
    private WeaponData _weaponData;
    private RolelevelData _roleLevelData;
    private MonsterlevelData _monsterLevelData;
    private MonsterData _monsterData;
    /// <summary>
    /// Baseline for JudageMHP, written only by GetMHP and 0 until then.
    /// </summary>
    private int _oldMHP;

    /// <summary>
    /// Raised with the string key and the new value for each change the manager reports through
    /// PropertyChangeHanlder.
    /// </summary>
    public System.Action<string, float> OnPropertyChange;
}
