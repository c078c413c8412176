/*
 * Serializable row holding duty, good, coin and price values per id.
 */
using System;

[Serializable]
public class DutyData
{
	public int id;
	public int duty;
	public int good;
	public int coin;
	public int price;
}
