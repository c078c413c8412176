/*
 * Serializable row naming a prefab, sorting order and root and parent bones.
 */
using System;

[Serializable]
public class PartData
{
	public int id;
	public string prefabName;
	public int sortingOrder;
	public string rootBoneName;
	public string parentBoneName;
}
