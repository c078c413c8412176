/*
 * Serializable role row: resources, names, type, star level, property id, profile text, and
 * movement and size floats; FILENAME is an int constant.
 */
using System;

[Serializable]
public class RoleData
{
	public const int FILENAME = 58;

	public int id;
	public string resourceID;
	public string prefabName;
	public string name;
	public int type;
	public int starLevel;
	public int propertyID;
	public string headIconID;
	public string headImage;
	public string descript;
	public int age;
	public string horoscope;
	public int partMaxCount;
	public float scale;
	public float moveSpeed;
	public float moveAttackSpeed;
	public float height;
	public float levitateHeight;
}
