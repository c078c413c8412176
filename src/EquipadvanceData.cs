/*
 * Serializable row of equipment advance limits and costs; FILENAME is an int constant.
 */
using System;

[Serializable]
public class EquipadvanceData
{
	public const int FILENAME = 19;

	public int id;
	public int advanceLimit;
	public int needStrengthen;
	public int addStrengthenMaxLevel;
	public int tecPointCost;
	public int moneyCost;
	public int pieceCost;
}
