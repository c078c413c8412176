/*
 * Serializable slot level row: experience, returned items, copy cap, stat caps and format gold.
 */
using System;

[Serializable]
public class SlotlevelData
{
	public int id;
	public int level;
	public int exp;
	public string itemReturn;
	public int maxCopy;
	public int maxAtk;
	public int maxDef;
	public int maxHp;
	public int maxDr;
	public int formatGold;
}
