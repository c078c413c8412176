using System;

/// <summary>
/// Plain serializable row of the buff table. power and damageRatio are percentages; prop1 to
/// prop3 are the property types that their values change.
/// </summary>
[Serializable]
public class BuffData
{
	public int id;
	public int type;
	public string name;
	public string buffIcon;
	public int buffType;
	public int prop1;
	public float prop1Value;
	public int prop2;
	public float prop2Value;
	public int prop3;
	public float prop3Value;
	public float period;
	public int buffID;
	public int buffRatio;
	public float buffDuration;
	public int damageType;
	public int power;
	public int damage;
	public int damageRatio;
	public int effectID;
	public int damageEffectID;
	public int numSuperPosition;
	public int cancelHitBack;
	public string script;
}
