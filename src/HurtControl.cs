/*
 * Turns bullet hits on one role into dodge or critical rolls, buffs, hit reactions and life
 * changes, and keeps life, max life and the HP display in step. Hurt runs a fixed sequence: choose
 * the attacker's property set, roll the hit outcome, apply the bullet's buffs, copy bullet values,
 * play the reaction, compute damage, then apply it through SetLifeValue. The steps pass results
 * through private fields set earlier in that sequence (_bulletInfo, _attackPro, _harmRatio,
 * _attackRatio, _armorRatio, _cancelHitBack), so their order matters. SetLifeValue also takes
 * negative values as heals, which Update's regeneration uses. beAttackPro must be assigned before
 * any hit or Update, since both read it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HurtControl {
	public RoleProxy roleProxy;
	protected CommandChannel _channel;

	protected int _life;
	protected int _maxLife;
	private int _harm;//造成的伤害值
	protected float _lifeRatio;

	private SkillData _skillData;
	private BulletData _bulletData;

	private Assets.gameSystem.bullet.BulletInfo _bulletInfo;
	private float _power;
	private float _hitRecoverPowerPhysical;
	private float _hitRecoverPowerEnergy;
	private int _damageType;
	protected int _hitCount;
	/// <summary>
	/// Multiplier on formula damage; reset to 1 at the start of every hit and again in HurtAction.
	/// </summary>
	private float _armorRatio=1;

	protected DamageEffect.DamageData extraDamage;

	private BuffData _buffData;
	private float _buffDuration;
	/// <summary>
	/// Last 1..100 roll, shared by AttackJudage and SetBuffInfo.
	/// </summary>
	private int _roll;

	/// <summary>
	/// Cumulative roll bands: up to _dodgeRatio dodges, up to _weakRatio is a weak attack, up to
	/// _criticalRatio is a critical.
	/// </summary>
	private int _dodgeRatio;
	private int _criticalRatio;
	private int _weakRatio;

	private float _harmRatio;
	private float _attackRatio;
	private float _extraPowerRatio = 1;

	private bool isDodge;
    
	protected CombatantProperty _beAttackerPro;
	
	protected Combatant _attacker;//伤害来源

	protected CombatantProperty _attackPro;
	protected CombatantInfo _attackInfo;
	
	private bool _isCritical;
	private bool _isWeakAttack;

	/// <summary>
	/// Seconds accumulated toward the next regeneration tick, which fires once the count exceeds 5.
	/// </summary>
	private float _lifeRegenTimerCounter;
	/// <summary>
	/// Set when a landed buff has cancelHitBack == 1; suppresses monster knockback for the current
	/// hit only.
	/// </summary>
	private bool _cancelHitBack;

	private Assets.gameSystem.bullet.ScreenShakeData _screenShakeData;

	public HurtControl(RoleProxy _roleProxy, CommandChannel channel) {
		roleProxy = _roleProxy;
		_channel = channel;
		_lifeRatio = 1;
		// Shake data posted whenever a monster's hit recovery breaks.
		_screenShakeData = new Assets.gameSystem.bullet.ScreenShakeData();
		_screenShakeData.Level= 3f;
		_screenShakeData.times = 4;
		_screenShakeData.Direction = 2;
		_screenShakeData.frequency= 20f;
		
	}

	public int harm {
		set {
			_harm = value;		   
		}
	}

	public int hitCount {
		get {
			return _hitCount;
		}
		set {
			_hitCount = value;
		}
	}
	
	public int life {
		get {
			return _life;
		}
		set {
			_life = value;
		}
	}

	public float lifeRatio {
		get {
			return _lifeRatio;
		}
		set {
			_lifeRatio = value;
		}
	}

	public CombatantProperty beAttackPro {
		get {
			return _beAttackerPro;
		}
		set {
			_beAttackerPro = value;
			// Registers PropertyChangeHandler as the set's change callback, replacing any earlier
			// one; Destroy clears it again.
			_beAttackerPro.OnPropertyChange = PropertyChangeHandler;
		}
	}

	/// <summary>
	/// Only "hp" is handled: the value is rounded and passed as a max-HP delta along with the new
	/// total.
	/// </summary>
	private void PropertyChangeHandler(string proName, float value) {
		switch (proName) {
		case "hp":				
			SetMHP(Mathf.RoundToInt(value), _beAttackerPro.TotalMHP);
			break;
		}
	}

	/// <summary>
	/// A positive delta raises life by the same amount; a negative delta lowers life only when it
	/// now exceeds the new maximum. Example: life 80 and max 100 going to 120 with delta 20 gives
	/// life 100; max falling to 70 gives life 70.
	/// </summary>
	public void SetMHP(int mhpdx, int mhp) {		
		if (mhpdx > 0) {
			_life += mhpdx;
		} else if (mhpdx < 0) {
			if (mhp < _life) {
				_life = mhp;
			}
		}
		_maxLife = mhp;		
		if (roleProxy.combatant.info.combatantType == CombatantType.PERSON) {
			if(roleProxy.active)
				UpdateHPUI();
		}
	}

	/// <summary>
	/// Players receive absolute life, max and their player order; bosses only the ratio, which is
	/// recomputed only in SetLifeValue; other roles post nothing.
	/// </summary>
	public void UpdateHPUI()
	{
		if (roleProxy.combatant.info.combatantType == CombatantType.PERSON) {	
			_channel.PostCommand("setPlayerHP", new object[]{_life, _maxLife, roleProxy.combatant.info.playerOrder});
		} else {
			if (roleProxy.combatant.info.isBoss == 1) {
				_channel.PostCommand("setBossHp", new object[]{_lifeRatio});
			}			
		}
	}

	public int maxLife {
		get {
			return _maxLife;
		}
	}

	public virtual void Hurt(BulletBehaviour attackBb, float extraPowerRatio) {
		// Scales final damage; AttackJudage resets it to 1 when there are no attacker stats or
		// this role is inactive.
		_extraPowerRatio = extraPowerRatio;
		JudageHarm(attackBb);
	}
	
	/** 
	 * 计算脚本攻击造成的伤害值 
	 * 
	 * 计算公式：damage = (A-B) * power * C 
	 *	A代表攻击人的攻击值FinalAttack
	 *	B代表受击人的防御值FinalDefence
	 *	power代表子弹power值 
	 */
	private void JudageHarm(BulletBehaviour attackBb) {

		// Hit-scoped flags are reset so a previous hit's buff or armor state does not carry over.
		_cancelHitBack = false;
		_armorRatio = 1;
		// A bullet without an owning combatant still supplies its own property set as attacker
		// stats.
		_attacker = attackBb.Combatant;
		if (_attacker == null) {
			_attackPro = attackBb.combatantProperty;
		} else {
			_attackPro = _attacker.combatantProperty;
		}
		AttackJudage();
		// A dodge skips buffs, reaction and damage, and does not count toward _hitCount.
		if (isDodge) {
			return;
		}
		SetBuff(attackBb);
		GetAttackData();
		HurtAction(attackBb);
		
		// Must follow GetAttackData and HurtAction, because it reads _power, _damageType and
		// _armorRatio.
		SetHarmValue();
		SetLifeValue(_harm, _attacker, _isCritical);
		// Cleared afterwards so later direct SetLifeValue calls cannot trigger life steal from
		// this bullet's weapon.
		_bulletInfo = null;
	}

	private void HurtAction(BulletBehaviour attackBb) {
		_hitCount++;
		if (_life <= 0) {
			return;
		}
		if (roleProxy.roleStateManager.GetState("endure")) {
			return;
		}
		// For monsters, HitRecoverChange returns 0 (absorbed), 1 (normal hit) or 2 (recovery just
		// broken). Knockback speed is scaled by hitBackRate and faces the bullet's DirX; the last
		// MoveHurt argument says whether the hit staggers.
		if (roleProxy.combatant.info.combatantType == CombatantType.MONSTER) {			
		    int hitFlag = HitRecoverChange(attackBb);
			_armorRatio = 1;
			if (roleProxy.combatant.info.isBoss == 1) {
				_channel.PostCommand("setBossHitRecover", new object[]{roleProxy.hitRecoverManager.HitRecoverRatio});
			}

			if (attackBb.BulletInfo.hitMovement != null && !_cancelHitBack) {
				float speedX = attackBb.BulletInfo.hitMovement.Speed.x*roleProxy.hitBackRate;
				float speedTime = attackBb.BulletInfo.hitMovement.MoveTime;				
				if (speedX != 0 && speedTime != 0) {
					roleProxy.moveControl.MoveHurt(speedX*attackBb.DirX, speedTime, hitFlag!=0);
				}
			}
			//罡甲、霸体处理
		    roleProxy.combatant.combatantProperty.CheckMonsterHasDamageReduction(roleProxy.combatant, hitFlag==0);
            // An absorbed hit skips the hit action, and _hitCount keeps accumulating.
            if (hitFlag == 0) {
                return;
            }
			roleProxy.doAction("hit", -1);

			// Breaking the recovery of a living monster runs the scripted SetSysTimeScale call.
			if (hitFlag == 2 && !roleProxy.isDead) {
				RunScript("SetSysTimeScale(0.1,3);");
			}
			_hitCount = 0;
		} else {			

		    int hitFlag = 1;
			_armorRatio = 1;
		    attackBb.armorWeakBroken = true;

		    if (hitFlag == 0 || roleProxy.isAttack) {
		        return;

		    }
				
			bool shootIng=false;
			if (roleProxy.isAttack)
				shootIng = (roleProxy.actionControl.action as Action_shoot).isPressKey;
			if (shootIng)
				roleProxy.lastAction = "shoot";
			
			ActionRole ar=roleProxy.doAction ("hit", -1);

			if (attackBb.BulletInfo.hitMovement != null) {
				// Immobilized roles still play the hit action but are not pushed back.
				if (roleProxy.roleStateManager.GetState("immobilize"))
					return;
				// A failure during knockback is logged instead of aborting the hit, so damage is
				// still applied afterwards.
				try{
				float speedX = attackBb.BulletInfo.hitMovement.Speed.x*roleProxy.hitBackRate;
				float speedTime = attackBb.BulletInfo.hitMovement.MoveTime;
				if (speedX != 0 && speedTime != 0) {
						roleProxy.moveControl.MoveHurt(speedX*attackBb.DirX, speedTime,false);
				}
				}catch(Exception e){
					UnityEngine.Debug.Log(e);
				}
			}
		}		
	}
						

	public void RunScript(string script) {	
		roleProxy.Script.RunScript(script);
	}
	
	/**
	 * 角色硬直计算    
	 */
	private int HitRecoverChange(BulletBehaviour attackBb) {
		// effectType comes from monster data: 1 when only attackReduction is set, 2 when only
		// powerReduction is set, and 3 when both are set or there is no monster data. Reductions
		// are percentages, so attackReduction 25 gives decAttack 0.75.
		int effectType = 0;
		
		MonsterData md = roleProxy.combatant.info.monsterData;
		float decAttack = 1;
		float decPower = 1;
		float decHitRecoverAttackWeapon = 1;

		if (md != null) {
			decAttack = 1 - md.attackReduction/100f;
			decPower = 1 - md.powerReduction/100f;
			if (attackBb.BulletInfo.WeaponInfo != null ) {		
				decHitRecoverAttackWeapon = roleProxy.GetHitrecoverRateByWeapon(attackBb.BulletInfo.WeaponInfo.localFileData.weaponType);
			} else {
				decHitRecoverAttackWeapon = roleProxy.GetHitrecoverRateByWeapon(0);
			}
			if (md.attackReduction > 0 && md.powerReduction > 0) {
				effectType = 3;
			} else if (md.attackReduction > 0) {
				effectType = 1;
			} else if (md.powerReduction > 0) {
				effectType = 2;
			} else {
				effectType = 0;
			}
		} else {
			effectType = 3;
		}
        // With no resistance at all, or with recovery already broken, every hit staggers.
        if (effectType == 0)
        {
            attackBb.armorWeakBroken = true;
            return 1;
        }
        if (roleProxy.hitRecoverManager.IsBroken)
        {
            return 1;
        }
		// When a monster resists only one kind, any recovery power of the other kind staggers it
		// outright.
		if (effectType == 1 && _hitRecoverPowerEnergy > 0)//仅物理
		{
		    attackBb.armorWeakBroken = true;
		    return 1;
		}
        if (effectType == 2 && _hitRecoverPowerPhysical > 0)//仅元素
        {
            attackBb.armorWeakBroken = true;
            return 1;
        }
		bool hitRecover = false;
		// Physical power is reduced by decAttack and energy power by decPower, both also by the
		// weapon rate. Under type 3 the energy result overwrites the physical one, and it is
		// skipped once the physical hit has broken recovery. Example: physical 10, decAttack 0.75
		// and weapon rate 1 give GetHit(7.5).
		if (effectType == 1 || effectType == 3) {
			if (_hitRecoverPowerPhysical > 0) {
				hitRecover = ReduceHitRecover(_hitRecoverPowerPhysical * decAttack * decHitRecoverAttackWeapon);
				
			}
		}
        if (effectType == 2 || effectType == 3) {
			if (_hitRecoverPowerEnergy > 0 && !roleProxy.hitRecoverManager.IsBroken) { 
				hitRecover = ReduceHitRecover(_hitRecoverPowerEnergy * decPower* decHitRecoverAttackWeapon);
			}
		}

		// A break marks the bullet, shakes the screen and returns 2; otherwise 0 means the hit was
		// absorbed.
		if (hitRecover == true) {
			attackBb.hitRecoverBroken = true;
			_channel.PostCommand("screenShake", new object[]{_screenShakeData});
			return 2;
		} else {
		    return 0;
		}

	}

	private bool ReduceHitRecover(float _hitRecoverPower) {
		
		return roleProxy.hitRecoverManager.GetHit(_hitRecoverPower);
	}

	/** 
	 * 处理子弹附带的buff 
	 */
	private void SetBuff(BulletBehaviour attackBb) {
		// Besides applying buffs, this stores skill data, bullet data and _bulletInfo, which later
		// steps read, so it must run first.
		_skillData = attackBb.SkillData;
		_bulletData = attackBb.BulletData;
		_bulletInfo = attackBb.BulletInfo;
		foreach (BuffStruct o in _bulletInfo.buffList) {
			SetBuffInfo(o);
		}		
	}

	private void SetBuffInfo(BuffStruct buffStruct) {

		// A buff ID of 0 marks an empty slot.
		if (buffStruct.buffID == 0) {
			return;
		}
		
		int ratio = buffStruct.probability;

		BuffData bd = _channel.PostCommand("getSystemData", new object[]{(int)DataType.BUFF, buffStruct.buffID}) as BuffData;
		int buffType = bd.buffType;
		string harmReducePropertyName = BuffProperty.GetHarmReducePropertyName(buffType);
		// If the buff type has a harm-reduce property and the target's value for it is exactly 0,
		// the buff is skipped.
		if (harmReducePropertyName != null) {
			float beattackerHarmReduce = _beAttackerPro.GetPropertyValue(harmReducePropertyName);
			if (beattackerHarmReduce == 0) {
				return;
			}			
		}
		
		// The target's resist ratio, a fraction, is subtracted in percentage points. Example:
		// probability 60 and resist 0.25 leave 35, so the buff lands on rolls 1..35.
		string ratioPropertyName = BuffProperty.GetRatioPropertyName(buffType);
		if (ratioPropertyName != null) {
			int beattackerRatioProp = Mathf.RoundToInt(_beAttackerPro.GetPropertyValue(ratioPropertyName) * 100);
			ratio-= beattackerRatioProp;	
		}

		_roll = UnityEngine.Random.Range(1, 101);

		if (_roll > ratio) {
			return;
		}

		if (bd.cancelHitBack == 1) {
			_cancelHitBack = true;
		}

		int buffID = buffStruct.buffID;
		float time = buffStruct.duration;
		// The source tag becomes "buff_skill_<id>" when skill data exists, otherwise
		// "buff_bullet_<id>".
		string source = "buff_";
		if (_skillData == null) {
			source = source + "bullet_" + _bulletData.id;
		} else {
			source = source + "skill_" + _skillData.id;
		}
		RoleProxy creator = _attacker == null ? null : _attacker.roleProxy;
		new CreateBuffEffect(_channel, creator, roleProxy, buffID, time, source).Execute().Destroy(true);
	}

	private void AttackJudage() {
		// Without attacker stats or on an inactive target, nothing dodges and every multiplier is
		// neutral.
		if (_attackPro == null || !roleProxy.active) {
			isDodge = false;
			_isCritical = false;
			_isWeakAttack = false;
			_harmRatio = 1;
			_attackRatio = 1;
			_extraPowerRatio = 1;
			return;
		}

		// One roll is tested against the cumulative bands. Example: dodge 10, weak 5 and critical
		// 20 map rolls 1-10 to dodge, 11-15 to weak, 16-35 to critical and 36-100 to normal. Weak
		// attacks are also shown as critical and raise attack before defence; criticals multiply
		// the final damage instead.
		_roll = UnityEngine.Random.Range(1, 101);
		_dodgeRatio = _beAttackerPro.DodgeRatio;
		_weakRatio = _dodgeRatio + _attackPro.WeakAttackRatio;
		_criticalRatio = _weakRatio+ _attackPro.CriticalRatio;		

		isDodge = false;
		if (_roll <= _dodgeRatio) {
			isDodge = true;
		} else if (_roll <= _weakRatio) {
			_isCritical = true;
			_isWeakAttack = true;
			_attackRatio = 1 + _attackPro.HarmWeakAttack;
			_harmRatio = 1;
		} else if (_roll <= _criticalRatio) {
			_isCritical = true;
			_isWeakAttack = false;
			_attackRatio = 1;
			_harmRatio = 1 + _attackPro.HarmCritical;
		} else {
			_isCritical = false;
			_isWeakAttack = false;
			_attackRatio = 1;
			_harmRatio = 1;
		}
	}

	private void GetAttackData() {
		_power = _bulletInfo.Power;
		_damageType = _bulletInfo.DamageType;
		_hitRecoverPowerPhysical = _bulletInfo.HitRecoverPowerPhysical;
		_hitRecoverPowerEnergy = _bulletInfo.HitRecoverPowerEnergy;
	}

	/**
	 * 设置角色伤害
	 */
	private void SetHarmValue() {
	    // Fixed damage is extraDamage plus ratioDamage times the target's max HP, scaled by the
	    // extra power ratio. When positive it replaces the formula and skips the critical and
	    // armor ratios. Example: 50 + 0.1 × 1000 = 150.
	    if (_bulletData!=null) {
            _harm = _bulletData.extraDamage + (int) (_beAttackerPro.TotalMHP * _bulletData.ratioDamage);
            _harm = Mathf.RoundToInt(_harm*_extraPowerRatio);
            if (_harm > 0)
                return;
	    }

	     _harm = GetHarm(_damageType, _power, _attackPro, _beAttackerPro, _attackRatio);
		_harm = Mathf.RoundToInt(_harmRatio*_harm*_armorRatio*_extraPowerRatio);
		
	}

	/// <summary>
	/// Power 0 returns 0 without dispatching an event. showNum is raw attack, while changeValue
	/// subtracts defence before scaling and is then adjusted by the attacker's harm-change method.
	/// Example: attack 100, defence 40, PowerRatio 1 and power 1.5 give showNum 150 and changeValue
	/// 90 before adjustment.
	/// </summary>
	public int GetHarm(int _damageType, float _power, CombatantProperty _attackPro, CombatantProperty _beAttackerPro, float attackRatio = 1) {
		if (_power == 0) {
			return 0;
		}
		int changeValue = 1;
		int showNum=0;
		Role.RoleEvent re = new Role.RoleEvent("getAttack", roleProxy,_attacker);
		if (_damageType == (int)BulletDamageType.Physical) {			
			showNum = Mathf.RoundToInt(_attackPro.FinalPhysicalAttack* attackRatio * _attackPro.PowerRatio * _power);
			changeValue = Mathf.RoundToInt((_attackPro.FinalPhysicalAttack * attackRatio - _beAttackerPro.FinalPhysicalDefence) * _attackPro.PowerRatio * _power);
			changeValue = _attackPro.GetPhysicalHarmChange(changeValue, _beAttackerPro);
		} else if (_damageType == (int)BulletDamageType.Elemental) {			
			showNum = Mathf.RoundToInt(_attackPro.FinalEnergyAttack* attackRatio * _attackPro.PowerRatio * _power);
			changeValue = Mathf.RoundToInt((_attackPro.FinalEnergyAttack * attackRatio - _beAttackerPro.FinalEnergyDefence) * _attackPro.PowerRatio * _power);
			changeValue = _attackPro.GetEnergyHarmChange(changeValue, _beAttackerPro);
		}  else if (_damageType == (int)BulletDamageType.PhysicalAndElemental) {
			
			showNum = Mathf.RoundToInt(_attackPro.FinalPhysicalAttack * attackRatio * _attackPro.PowerRatio * _power) + Mathf.RoundToInt(_attackPro.FinalEnergyAttack * attackRatio * _attackPro.PowerRatio * _power);
			// The mixed type averages its two halves with integer division, so odd sums are
			// truncated.
			showNum/=2;	
			int changeValuePhysical = Mathf.RoundToInt((_attackPro.FinalPhysicalAttack * attackRatio - _beAttackerPro.FinalPhysicalDefence) * _attackPro.PowerRatio * _power);
			changeValuePhysical = _attackPro.GetPhysicalHarmChange(changeValuePhysical, _beAttackerPro);
			int changeValueEnergy = Mathf.RoundToInt((_attackPro.FinalEnergyAttack * attackRatio - _beAttackerPro.FinalEnergyDefence) * _attackPro.PowerRatio * _power);
			changeValueEnergy = _attackPro.GetEnergyHarmChange(changeValueEnergy, _beAttackerPro);
			changeValue = Mathf.RoundToInt((changeValuePhysical + changeValueEnergy)/2);
		}else if (_damageType == (int)BulletDamageType.RuleSelf) {
			changeValue = Mathf.RoundToInt(_attackPro.FinalPhysicalAttack* attackRatio);
		}
		re.Int = showNum;
		re.Float = showNum;
		roleProxy.roleEventManager.DispatchEvent(re);
		return changeValue;
	}

	/**
	 * 角色生命值变化
	 */
	public void SetLifeValue(int harmValue, Combatant _attacker, bool _isCritical = false,bool showChangeNum=true) {

		// Positive harmValue damages and negative heals; a zero value or a dead role does nothing.
		if(roleProxy.isDead){
			return;
		}
		if (harmValue == 0) {
			return;
		}
		int showChangeValue = harmValue;
		// With showChangeNum false, the amount skips the events and numbers and is applied
		// unchanged.
		if (showChangeNum) {
			if (harmValue > 0) {
				if(!roleProxy.active)
					return;

				//伤害回血回力比
				showChangeValue = (int) (showChangeValue * roleProxy.hitRecoverManager.DamageRate);
				// "tobeGetHurt" listeners can change the amount through re.Int, and a result of 0
				// or less cancels the damage. The floating number shows the value from before the
				// listeners ran.
				Role.RoleEvent re = new Role.RoleEvent("tobeGetHurt", roleProxy, _attacker);
				re.Int = showChangeValue;
				re.Float = showChangeValue;
				int showNum = showChangeValue;
				roleProxy.roleEventManager.DispatchEvent(re);
				showChangeValue = re.Int;
				if(showChangeValue <=0){
					return;
				}
				
				HitNumber.ShowNum(showNum, _isCritical, roleProxy.combatant.GetCenterPosition(), 5000, _channel,0);

				// Life steal applies only to weapon bullets from a living attacker: the flat
				// LifeSteal plus LifeStealRaito times the final damage.
				if (_bulletInfo != null && _bulletInfo.WeaponInfo != null) {
					if (_attacker != null && !_attacker.roleProxy.isDead) {
						if (_bulletInfo.WeaponInfo != null) {
							float lifeSteal = _attacker.combatantProperty.LifeSteal;
							float lifeStealRaito = _attacker.combatantProperty.LifeStealRaito;
							new RestoreLifeEffect(null, _attacker.roleProxy, lifeSteal + showChangeValue * lifeStealRaito, 0).Execute().Destroy(true);
						}
					}
				}
				
			} else {
				
				// Heals go through "lifeRestore" as a positive amount, which listeners may change.
				Role.RoleEvent re = new Role.RoleEvent("lifeRestore", roleProxy ,_attacker);
				re.Int = -showChangeValue;
				re.Float = -showChangeValue;
				roleProxy.roleEventManager.DispatchEvent(re);		
				showChangeValue = -re.Int;
				if(Mathf.Abs(showChangeValue)!=0 && roleProxy.active)
					HitNumber.ShowNum(Mathf.Abs(showChangeValue), true, roleProxy.combatant.GetCenterPosition(), 5000, _channel,1);
				
			}
		}
		
		// Max life is refreshed from the properties, then life is clamped to 0..max. Example: life
		// 30 taking 50 ends at 0 with ratio 0.
		_maxLife = _beAttackerPro.TotalMHP;
		_life = _life - showChangeValue;
		_life = Mathf.Clamp(_life, 0, _maxLife);
		_lifeRatio = ((float) _life) / ((float) _maxLife);
		_lifeRatio = Mathf.Clamp01(_lifeRatio);

		if (harmValue > 0) {
			// After "getHurt", the attacker receives "hurtEnemy" with the script variable target
			// set to this role; target is cleared again when the attacker has no Target.
			Role.RoleEvent re = new Role.RoleEvent("getHurt", roleProxy, _attacker);
			re.Int = showChangeValue;
			roleProxy.roleEventManager.DispatchEvent(re);
			if(_attacker!=null && _attacker.roleProxy!=null){
				 re = new Role.RoleEvent("hurtEnemy", _attacker.roleProxy, roleProxy);
				re.Int = showChangeValue;
				_attacker.roleProxy.Script.AddVariable("target",roleProxy);
				_attacker.roleProxy.roleEventManager.DispatchEvent(re);
				if(_attacker.roleProxy.Target==null){
					_attacker.roleProxy.Script.AddVariable("target",null);
				}
					
			}

		}

		if (_life <= 0) {
			// "goingTodie" listeners may raise re.Int to keep the role alive.
			Role.RoleEvent re = new Role.RoleEvent("goingTodie",roleProxy,_life);
			roleProxy.roleEventManager.DispatchEvent(re);
			_life = re.Int;
		}
		
		UpdateHPUI();
		
		if (_life <= 0) {		
			roleProxy.Dead(true, false);
			if (_attacker != null && _attacker.roleProxy != null) {
				// "killUnit" is sent only if the role actually died and its default camp is HUMAN.
				if (roleProxy.isDead && roleProxy.defaultCamp==(int)SoBadRoleCamp.HUMAN)
					_attacker.roleProxy.roleEventManager.DispatchEvent("killUnit", roleProxy);
			}
		}
	}

	public virtual void Update(float deltaTime) {		
		RefreshLifeRegen(deltaTime);
	}

	private void RefreshLifeRegen(float deltaTime) {
		// Every tick over 5 seconds heals flat LifeRegen plus LifeRegenRate percent of max HP,
		// where a fractional percentage heal is raised to 1, capped at the missing life. Numbers
		// show only above 10. Example: max 500, regen 2 and rate 1 give 7, not shown.
		int lifeRegen = _beAttackerPro.LifeRegen;
		float lifeRegenRate = _beAttackerPro.LifeRegenRate/100;
		if (lifeRegen<=0 && lifeRegenRate<=0) {
			return;
		}
		
		_lifeRegenTimerCounter += deltaTime;
		if (_lifeRegenTimerCounter > 5) {
			int mhp = _beAttackerPro.TotalMHP;
			// Here life is only clamped down to max; the timer is not reset, so this branch runs
			// again on the next update.
			if (mhp < _life) {
				_life = mhp;
				return;
			}
			int lifeDx = mhp -_life;
			
			_lifeRegenTimerCounter = 0;
			float ratioChange = mhp * lifeRegenRate;
			if (ratioChange > 0 && ratioChange < 1) {
				ratioChange = 1;
			}

			int changeValue = Mathf.RoundToInt(lifeRegen + ratioChange);
			
			bool showNum = changeValue > 10;
			if (lifeDx < changeValue) {
				changeValue = lifeDx;
			}
			SetLifeValue(-changeValue, null, false, showNum);
			
		}
	}

	public void Destroy() {
		// Unsubscribes the property callback that the beAttackPro setter registered.
		_beAttackerPro.OnPropertyChange = null;
		roleProxy = null;
		isDodge = false;
	}

	private static Dictionary<string, int> ih;
}
