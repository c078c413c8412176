/*
 * Serializable row of nine float resistance values, one field per effect, keyed by id and monster
 * name.
 */
using System;

[Serializable]
public class ResistanceData
{
	public int id;
	public string monsterName;
	public float poison;
	public float fire;
	public float thunder;
	public float ice;
	public float dizziness;
	public float weakness;
	public float freeze;
	public float chaos;
	public float explode;
}
