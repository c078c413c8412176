/*
 * Serializable shop row with item, price, refresh time and a weight.
 */
using System;

[Serializable]
public class MeritshopData
{
	public int id;
	public int type;
	public int refreshTime;
	public string item;
	public int price;
	public int Weight;
}
