/*
 * Serializable row linking an id, type and team to an award string.
 */
using System;

[Serializable]
public class CodeawardData
{
	public int id;
	public int type;
	public int team;
	public string award;
}
