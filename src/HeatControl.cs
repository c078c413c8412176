using UnityEngine;

/// <summary>
/// A gun's heat: each fire step adds the weapon's heatIncrease (scaled by the unit's heat
/// increase rate); at MAX_HEAT the gun overheats and refuses to fire until it has cooled for
/// recoverOverHeatTime. Heat falls by heatDecrease per second once recoverWaitTime has passed
/// without firing.
/// </summary>
public class HeatControl
{
	public const float MAX_HEAT = 100f;

	protected Gun _gun;

	protected float _heat;

	protected string _state = HeatState.STATE_NORMAL;

	protected float _sinceLastHeat;

	protected float _overHeatTime;

	public HeatControl(Gun gun)
	{
		_gun = gun;
	}

	public float heat
	{
		get { return _heat; }
	}

	public float heatRatio
	{
		get { return _heat / MAX_HEAT; }
	}

	public string state
	{
		get { return _state; }
	}

	public bool isOverHeat
	{
		get { return _state == HeatState.STATE_OVERHEAT; }
	}

	public void HeatIncrease()
	{
		float rate = 1f;
		RoleProxy role = _gun.gunControl == null ? null : _gun.gunControl.roleProxy;
		if (role != null && role.combatant != null)
			rate = role.combatant.combatantProperty.HeatIncreaseRate;
		_heat = Mathf.Min(MAX_HEAT, _heat + _gun.weaponData.heatIncrease * rate);
		_sinceLastHeat = 0f;
		if (_heat >= MAX_HEAT)
			ChangeState(HeatState.STATE_OVERHEAT);
	}

	/// <summary>
	/// STATE_NORMAL also empties the heat (a role coming back into the battle has a cool gun).
	/// </summary>
	public void ChangeState(string state)
	{
		_state = state;
		_overHeatTime = 0f;
		if (state == HeatState.STATE_NORMAL)
			_heat = 0f;
	}

	public void Update(float deltaTime)
	{
		if (isOverHeat)
		{
			_overHeatTime += deltaTime;
			if (_overHeatTime >= _gun.weaponData.recoverOverHeatTime)
				ChangeState(HeatState.STATE_NORMAL);
			return;
		}
		_sinceLastHeat += deltaTime;
		if (_sinceLastHeat < _gun.weaponData.recoverWaitTime || _heat <= 0f)
			return;
		float rate = 1f;
		RoleProxy role = _gun.gunControl == null ? null : _gun.gunControl.roleProxy;
		if (role != null && role.combatant != null)
			rate = role.combatant.combatantProperty.HeatDecreaseRate;
		_heat = Mathf.Max(0f, _heat - _gun.weaponData.heatDecrease * rate * deltaTime);
	}

	public void Destroy()
	{
		_gun = null;
	}
}
