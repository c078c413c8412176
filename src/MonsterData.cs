/*
 * Serializable monster row; MonsterInfo splits its skillIDs, DeadEffectIDs and AIIDs on '|' into
 * ints and hitRecoverData into two floats.
 */
using System;

[Serializable]
public class MonsterData
{
	public int id;
	public string name;
	public string shownName;
	public int modelID;
	public float maxHP;
	public string hitRecoverData;
	public float toleranceRate;
	public int attackReduction;
	public int powerReduction;
	/// <summary>
	/// MonsterInfo reads these eight fields by the names hitRecoverRate0 to 7, so renaming them
	/// changes its weapon ratios.
	/// </summary>
	public float hitRecoverRate0;
	public float hitRecoverRate1;
	public float hitRecoverRate2;
	public float hitRecoverRate3;
	public float hitRecoverRate4;
	public float hitRecoverRate5;
	public float hitRecoverRate6;
	public float hitRecoverRate7;
	public int critical;
	public int criticalDamage;
	public float moveSpeed;
	public float moveBackSpeed;
	public float hitBackRate;
	public float scale;
	public string skillIDs;
	public string AIIDs;
	public string AIConditions;
	public string DeadEffectIDs;
	public string actionStart;
	public string featurePic;
	public float startInviTime;
	/// <summary>
	/// MonsterInfo.widthZ is this value divided by 5.
	/// </summary>
	public float bodySize;
	public int changeDirect;
	public int materialType;
	public string effectBones;
	public int monsterType;
	public string script;
}
