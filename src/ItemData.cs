using System;

/// <summary>
/// Plain serializable row of the item table. property is the amount an item gives when used.
/// </summary>
[Serializable]
public class ItemData
{
	public int id;
	public string name;
	public int type;
	public int starLevel;
	public string icon;
	public string descript;
	public int isCanUse;
	public int property;
}
