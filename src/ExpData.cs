using System;

/// <summary>
/// Plain serializable row of the level table, one row per level. FILENAME is the table's number
/// for getSystemData.
/// </summary>
[Serializable]
public class ExpData
{
	public const int FILENAME = 23;

	public int id;
	public int upgradeExp;
	public int roleExp;
	public int maxEnergy;
	public int energyRecover;
	public int maxWeight;
	public int createMoney;
}
