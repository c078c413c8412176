/*
 * Serializable row of attack, two defences, hp and patience per id.
 */
using System;

[Serializable]
public class MonsterlevelData
{
	public int id;
	public int attack;
	public int physicalDefence;
	public int energyDefence;
	public int hp;
	public int patience;
}
