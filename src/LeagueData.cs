/*
 * Serializable row giving the needed experience and member limit per id.
 */
using System;

[Serializable]
public class LeagueData
{
	public int id;
	public int needexp;
	public int memberLimit;
}
