/*
 * Serializable row of a role's attack, defences and hp at one level.
 */
using System;

[Serializable]
public class RolelevelData
{
	public int id;
	public int roleID;
	public int level;
	public int attack;
	public int physicalDefence;
	public int energyDefence;
	public int hp;
}
