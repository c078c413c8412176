/*
 * Serializable row of a name and description per id.
 */
using System;

[Serializable]
public class PropbaseData
{
	public int id;
	public string name;
	public string descript;
}
