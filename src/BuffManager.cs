using System;
using System.Collections.Generic;

/// <summary>
/// The buffs on one role, in the order they were added. Update advances them (a buff that ends
/// removes itself); a buff with a duration is temporary and goes when the role dies, one without
/// (a battle buff) stays.
/// </summary>
public class BuffManager
{
	protected RoleProxy _role;

	protected List<Buff> _buffs = new List<Buff>();

	public BuffManager(RoleProxy role)
	{
		_role = role;
	}

	public List<Buff> Buffs
	{
		get { return _buffs; }
	}

	public void AddBuff(Buff buff)
	{
		if (!_buffs.Contains(buff))
			_buffs.Add(buff);
	}

	public void RemoveBuff(Buff buff)
	{
		_buffs.Remove(buff);
	}

	public Buff GetBuffByKeyName(string keyName)
	{
		for (int i = 0; i < _buffs.Count; i++)
		{
			if (_buffs[i].KeyName == keyName)
				return _buffs[i];
		}
		return null;
	}

	/// <summary>
	/// The buffs whose effect is of the given GameEffect type.
	/// </summary>
	public List<Buff> GetbuffsByEffectType(Type effectType)
	{
		List<Buff> result = new List<Buff>();
		for (int i = 0; i < _buffs.Count; i++)
		{
			if (_buffs[i].Effect != null && _buffs[i].Effect.GetType() == effectType)
				result.Add(_buffs[i]);
		}
		return result;
	}

	public bool HasBuffOfID(int buffId)
	{
		for (int i = 0; i < _buffs.Count; i++)
		{
			if (_buffs[i].BuffId == buffId)
				return true;
		}
		return false;
	}

	public void RemoveAllTemporaryBuff()
	{
		Buff[] buffs = _buffs.ToArray();
		for (int i = 0; i < buffs.Length; i++)
		{
			if (IsTemporary(buffs[i]))
				buffs[i].RemoveAndDestroy();
		}
	}

	protected bool IsTemporary(Buff buff)
	{
		return buff.Duration > 0;
	}

	public void Update(float deltaTime)
	{
		// A copy, because buffs remove themselves when they end.
		Buff[] buffs = _buffs.ToArray();
		for (int i = 0; i < buffs.Length; i++)
		{
			if (!buffs[i].IsCompleted)
				buffs[i].Update(deltaTime);
		}
	}

	public void Destroy()
	{
		Buff[] buffs = _buffs.ToArray();
		_buffs.Clear();
		for (int i = 0; i < buffs.Length; i++)
			buffs[i].Destroy();
		_role = null;
	}
}
