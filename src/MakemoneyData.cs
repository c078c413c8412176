/*
 * Serializable row holding only an id and a cost.
 */
using System;

[Serializable]
public class MakemoneyData
{
	public int id;
	public int cost;
}
