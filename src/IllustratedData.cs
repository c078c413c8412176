/*
 * Serializable row of six equipment ids plus a property award string.
 */
using System;

[Serializable]
public class IllustratedData
{
	public int id;
	public int equip1ID;
	public int equip2ID;
	public int equip3ID;
	public int equip4ID;
	public int equip5ID;
	public int equip6ID;
	public string propertyAward;
}
