using UnityEngine;

/// <summary>
/// The player's boost gauge, used by the boost skills. A boost starts only with at least
/// activeCount in the gauge and takes that much from it; while it runs, the gauge drains by
/// useRate per frame when WastingWhenRunning is set, and the boost stops when it is empty. After a
/// stop that rests, the gauge refills by restingIncreaseRate per frame, up to maxCount, once
/// restingTime seconds have passed. Rates are per frame (Boost1_BulletTime converts them). Until
/// Init the gauge is empty and costs nothing, so the first boost can start and initialise it.
/// </summary>
public class BoostManager
{
	protected RoleProxy _role;

	public float count;

	public float activeCount;

	public float maxCount;

	public float useRate;

	/// <summary>
	/// Stored from Init; nothing here reads it.
	/// </summary>
	public float wakePerShield;

	public float restingIncreaseRate;

	public float restingTime;

	/// <summary>
	/// Whether a boost may start again while one runs.
	/// </summary>
	public bool EnabledToStartOnRunning;

	public bool WastingWhenRunning = true;

	protected bool _running;

	protected float _restCounter;

	/// <summary>
	/// Fills the gauge.
	/// </summary>
	public void Init(RoleProxy role, float activeCount, float maxCount, float useRate, float wakePerShield, float restingIncreaseRate, float restingTime)
	{
		_role = role;
		this.activeCount = activeCount;
		this.maxCount = maxCount;
		this.useRate = useRate;
		this.wakePerShield = wakePerShield;
		this.restingIncreaseRate = restingIncreaseRate;
		this.restingTime = restingTime;
		count = maxCount;
		_restCounter = 0;
	}

	public bool EnabledToStart
	{
		get
		{
			if (_running && !EnabledToStartOnRunning)
				return false;
			return count >= activeCount;
		}
	}

	public void StartBoost()
	{
		count -= activeCount;
		_running = true;
	}

	/// <summary>
	/// With rest, the gauge waits restingTime seconds before it refills.
	/// </summary>
	public void StopBoost(bool rest)
	{
		_running = false;
		_restCounter = rest ? restingTime : 0;
	}

	public void Update(float deltaTime)
	{
		if (_running)
		{
			if (WastingWhenRunning)
			{
				count -= useRate;
				if (count <= 0)
				{
					count = 0;
					StopBoost(true);
				}
			}
			return;
		}
		if (_restCounter > 0)
		{
			_restCounter -= deltaTime;
			return;
		}
		count = Mathf.Min(maxCount, count + restingIncreaseRate);
	}

	public void Destroy()
	{
		_role = null;
	}
}
