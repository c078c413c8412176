/*
 * Serializable store row: item, type, buy times, price and discount.
 */
using System;

[Serializable]
public class LimitedstoresData
{
	public int id;
	public int itemId;
	public int type;
	public int buyTimes;
	public int price;
	public int discount;
}
