using BattleScript;

/// <summary>
/// A timed GameEffect on a role. Init registers the buff with the target's BuffManager under its
/// key: a buff whose key is already there stacks onto that buff instead (Superimposing) and is
/// itself completed at once. The base buff executes its effect every interval seconds and ends
/// after its duration (0 = until removed).
/// </summary>
public class Buff
{
	protected int _buffId;
	protected CommandChannel _channel;
	protected string _keyName;
	protected GameEffect _effect;
	protected RoleProxy _caster;
	protected RoleProxy _target;
	protected float _duration;
	protected float _currentDuration;
	protected float _interval;
	protected float _currentInterval;
	protected int _viewEffectId;
	protected int _numSuperPosition;
	protected int _maxNumSuperPosition;
	protected string _parsedScript;
	protected bool _isCompleted;
	protected bool _isDebuff;
	protected EffectController _viewEffect;

	public System.Action OnEnd;

	public int BuffId { get { return _buffId; } }

	public string KeyName { get { return _keyName; } }

	public GameEffect Effect { get { return _effect; } }

	public RoleProxy Caster { get { return _caster; } }

	public RoleProxy target { get { return _target; } }

	public bool IsCompleted { get { return _isCompleted; } }

	/// <summary>
	/// Set by the creator before Init (a debuff is dropped on an enduring target).
	/// </summary>
	public bool IsDebuff
	{
		get { return _isDebuff; }
		set { _isDebuff = value; }
	}

	public int NumSuperPosition { get { return _numSuperPosition; } }

	public float Duration { get { return _duration; } }

	/// <summary>
	/// The part of the duration still left, 1 at the start and 0 at the end (1 for an endless buff).
	/// </summary>
	public float DurationRatio
	{
		get
		{
			if (_duration <= 0)
				return 1f;
			return UnityEngine.Mathf.Clamp01(1f - _currentDuration / _duration);
		}
	}

	/// <summary>
	/// numSuperPosition is how many times the buff can stack (at least 1); script is run by the
	/// effect each time it executes.
	/// </summary>
	public virtual void Init(int buffId, CommandChannel channel, string keyName, GameEffect effect, RoleProxy caster, RoleProxy target, float duration, float interval, int viewEffectId, int numSuperPosition, string script)
	{
		_buffId = buffId;
		_channel = channel;
		_keyName = keyName;
		_effect = effect;
		_caster = caster;
		_target = target;
		_duration = duration;
		_interval = interval;
		_viewEffectId = viewEffectId;
		_maxNumSuperPosition = numSuperPosition < 1 ? 1 : numSuperPosition;
		_numSuperPosition = 1;
		_parsedScript = script;
		_currentDuration = 0;
		_currentInterval = 0;
		_isCompleted = false;

		Buff old = target.buffManager.GetBuffByKeyName(keyName);
		if (old != null && !old.IsCompleted)
		{
			old.Superimposing(duration);
			_isCompleted = true;
			if (_effect != null)
				_effect.Destroy(false);
			_effect = null;
			return;
		}
		target.buffManager.AddBuff(this);
		ShowViewEffect();
	}

	protected void ShowViewEffect()
	{
		if (_viewEffectId <= 0 || _target.combatant == null)
			return;
		_viewEffect = _target.combatant.AddEffect(_viewEffectId, "root", _target.dirX, -1);
	}

	/// <summary>
	/// Makes the effect run again every interval seconds.
	/// </summary>
	public void SetInterval(float interval)
	{
		_interval = interval;
	}

	/// <summary>
	/// Runs the effect once, with the stack count as its ratio.
	/// </summary>
	public virtual void Execute()
	{
		if (_effect != null)
			_effect.Execute(_parsedScript, _numSuperPosition);
	}

	/// <summary>
	/// Another buff with the same key: one more stack (up to the limit) and the time starts again
	/// with the new duration.
	/// </summary>
	public virtual void Superimposing(float newDuration)
	{
		if (_numSuperPosition < _maxNumSuperPosition)
			_numSuperPosition++;
		_duration = newDuration;
		_currentDuration = 0;
	}

	public virtual void Update(float deltaTime)
	{
		if (_isCompleted)
			return;
		if (_effect != null)
			_effect.Update(deltaTime);
		if (_interval > 0)
		{
			_currentInterval += deltaTime;
			while (_currentInterval >= _interval && !_isCompleted)
			{
				_currentInterval -= _interval;
				Execute();
			}
		}
		if (_isCompleted || _duration <= 0)
			return;
		_currentDuration += deltaTime;
		if (_currentDuration >= _duration)
			RemoveAndDestroy();
	}

	/// <summary>
	/// Takes the buff off its target and ends it (the effect is cancelled).
	/// </summary>
	public virtual void RemoveAndDestroy()
	{
		if (_target != null && _target.buffManager != null)
			_target.buffManager.RemoveBuff(this);
		Destroy();
	}

	public virtual void Destroy()
	{
		if (_isCompleted && _effect == null)
			return;
		_isCompleted = true;
		if (_target != null && _target.buffManager != null)
			_target.buffManager.RemoveBuff(this);
		if (_viewEffect != null)
			_viewEffect.Dispose();
		_viewEffect = null;
		if (_effect != null)
			_effect.Destroy(true);
		_effect = null;
		System.Action onEnd = OnEnd;
		OnEnd = null;
		if (onEnd != null)
			onEnd();
		_caster = null;
		_target = null;
		_channel = null;
	}
}
