/*
 * Serializable clothes row with display data, two type/unlock pairs and start/end times as
 * strings.
 */
using System;

[Serializable]
public class ClothesData
{
	public int id;
	public string name;
	public string live2d;
	public int the;
	public int type1;
	public int unlock1;
	public int type2;
	public int unlock2;
	public int attributeID;
	public string description;
	public string icon;
	public string startTime;
	public string endTime;
}
