/*
 * Serializable model row with type, parent type, name and part ids string.
 */
using System;

[Serializable]
public class ModelData
{
	public int id;
	public int type;
	public int parentType;
	public string name;
	public string partIDs;
}
