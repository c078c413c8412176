/*
 * Serializable row naming the item and count awarded on a month and day.
 */
using System;

[Serializable]
public class LoginawardData
{
	public int id;
	public int month;
	public int day;
	public int itemID;
	public int number;
}
