/*
 * Serializable row giving a cost and recover value per id.
 */
using System;

[Serializable]
public class BuyenergyData
{
	public int id;
	public int cost;
	public int recover;
}
