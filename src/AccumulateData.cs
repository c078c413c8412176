using System.Collections.Generic;

/// <summary>
/// A charging weapon's phases (added by the "AddWeaponAccu" script): holding the shot moves
/// through the phases by time (stepLine seconds each), and each phase raises the bullet's power
/// by its damageRatio. phase 0 is uncharged; phase == length is fully charged.
/// </summary>
public class AccumulateData
{
	protected List<float> _damageRatios = new List<float>();
	protected List<float> _hpRatios = new List<float>();
	protected List<int> _hpLimits = new List<int>();
	protected List<int> _stepLines = new List<int>();

	public int phase;

	public int currentBulletID;

	public int currentEffectID;

	public bool autoShootWhenMax;

	public void AddData(float damageRatio, float hpRatio, int hpLimit, int stepLine)
	{
		_damageRatios.Add(damageRatio);
		_hpRatios.Add(hpRatio);
		_hpLimits.Add(hpLimit);
		_stepLines.Add(stepLine);
	}

	/// <summary>
	/// With shoot set, a shot fires by itself when it is fully charged.
	/// </summary>
	public void SetShootProperty(bool shoot)
	{
		autoShootWhenMax = shoot;
	}

	public int length
	{
		get { return _stepLines.Count; }
	}

	/// <summary>
	/// 1 while uncharged, then the damageRatio of the phase reached.
	/// </summary>
	public float currentPowerRatio
	{
		get { return phase <= 0 ? 1f : _damageRatios[phase - 1]; }
	}

	/// <summary>
	/// The phase is the number of step lines that the held time has passed.
	/// </summary>
	public void UpdateTime(float time)
	{
		int reached = 0;
		for (int i = 0; i < _stepLines.Count; i++)
		{
			if (time >= _stepLines[i])
				reached = i + 1;
		}
		if (reached > phase)
			phase = reached;
	}

	public void Clear()
	{
		_damageRatios.Clear();
		_hpRatios.Clear();
		_hpLimits.Clear();
		_stepLines.Clear();
		phase = 0;
	}
}
