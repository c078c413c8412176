/*
 * Serializable shop row with item string, price and open level.
 */
using System;

[Serializable]
public class SociatyshopData
{
	public int id;
	public string item;
	public int price;
	public int openlevel;
}
