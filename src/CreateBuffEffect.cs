using UnityEngine;

/// <summary>
/// Puts a buff of the buff table on a target: rolls the probability (percent), reads the BuffData
/// row, builds the GameEffect for its type and starts a StateBuff under keyName (a buff already
/// under that key stacks instead, see Buff.Init). createdBuff is the buff that now runs, or null
/// when the roll failed or the row is missing.
/// The type column: 1 property change, 2 stun, 3 freezing, 4 immobilize, 5 invincible, 6 endure,
/// 7 restore life, 8 damage every period, 9 damage rebound, 10 shield, 11 role event (script on
/// events), 12 confusion, 13 disarm, 14 uncontrollable; any other type only runs the row's script.
/// </summary>
public class CreateBuffEffect : GameEffect
{
	protected CommandChannel _channel;
	protected int _buffId;
	protected float _duration;
	protected string _keyName;
	protected int _probability;
	protected int _viewEffectId;
	protected string _buffIcon;
	protected bool _showIcon;
	protected System.Action _onBuffEnd;

	public Buff createdBuff;

	public CreateBuffEffect(CommandChannel channel, RoleProxy caster, RoleProxy target, int buffId, float duration, string keyName, int probability = 100, int viewEffectId = 0, string buffIcon = null, bool showIcon = false, System.Action onBuffEnd = null)
		: base(caster, target)
	{
		_channel = channel;
		_buffId = buffId;
		_duration = duration;
		_keyName = keyName;
		_probability = probability;
		_viewEffectId = viewEffectId;
		_buffIcon = buffIcon;
		_showIcon = showIcon;
		_onBuffEnd = onBuffEnd;
	}

	/// <summary>
	/// The key the buff runs under (the one it was stacked on, if any).
	/// </summary>
	public string RealKeyName
	{
		get { return createdBuff == null ? _keyName : createdBuff.KeyName; }
	}

	public override GameEffect Execute(string script = null, float ratio = 1)
	{
		if (_target == null || _target.isDead || _buffId == 0)
			return this;
		if (_probability < 100 && Random.Range(1, 101) > _probability)
			return this;
		BuffData data = _channel.PostCommand("getSystemData", (int)DataType.BUFF, _buffId) as BuffData;
		if (data == null)
		{
			Debug.LogError("buff " + _buffId + " not found");
			return this;
		}
		BuffInfo info = new BuffInfo(data);
		bool isDebuff = _attacker == null || _attacker.isOpponent(_target);
		GameEffect effect = CreateEffect(data, info, isDebuff);
		effect.SetBuffInfo(info);
		float duration = _duration > 0 ? _duration : data.buffDuration;
		float interval = data.type == 8 ? data.period : 0;

		StateBuff buff = new StateBuff();
		buff.IsDebuff = isDebuff;
		if (_onBuffEnd != null)
			buff.OnEnd = _onBuffEnd;
		buff.Init(_buffId, _channel, _keyName, effect, _attacker, _target, duration, 0, _viewEffectId, data.numSuperPosition, script != null ? script : data.script);
		Buff running = _target.buffManager == null ? null : _target.buffManager.GetBuffByKeyName(_keyName);
		createdBuff = running;
		if (interval > 0 && running == buff)
			buff.SetInterval(interval);
		return this;
	}

	protected GameEffect CreateEffect(BuffData data, BuffInfo info, bool isDebuff)
	{
		string source = _keyName;
		BuffStruct child = data.buffID > 0 ? new BuffStruct(data.buffID, data.buffRatio, data.buffDuration) : null;
		switch (data.type)
		{
		case 1: return new PropertyChangeEfect(_attacker, _target, isDebuff, info, source, data.buffIcon);
		case 2: return new StunEffect(_attacker, _target, "stun", source);
		case 3: return new FreezingEffect(_attacker, _target, source, data.cancelHitBack == 0);
		case 4: return new ImmobilizeEffect(_attacker, _target, source);
		case 5: return new InvincibleEffect(_attacker, _target, source);
		case 6: return new EndureEffect(_attacker, _target, source);
		case 7: return new RestoreLifeEffect(_attacker, _target, data.damage, info.damageRatio);
		case 8: return new DamageEffect(_attacker, _target, data.damageType, data.buffType, info.power, data.damage, info.damageRatio, data.damageEffectID);
		case 9: return new DamageRebound(_target, data.buffRatio, data.damageType, data.buffType, info.power, data.damage, info.damageRatio, data.damageEffectID);
		case 10: return new ShieldEffect(_attacker, _target, data.damage, source, child);
		case 11: return new RoleEventEffect(_attacker, _target, data.script, child);
		case 12: return new StunEffect(_attacker, _target, "confusion", source);
		case 13: return new StunEffect(_attacker, _target, "disarm", source);
		case 14: return new StunEffect(_attacker, _target, "uncontrollable", source);
		}
		return new GameEffect(_attacker, _target);
	}

	public override void Destroy(bool cancelEffect = true)
	{
		// Only this creator goes; the buff it created keeps running.
		base.Destroy(false);
		createdBuff = null;
		_channel = null;
		_onBuffEnd = null;
	}
}
