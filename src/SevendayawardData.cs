/*
 * Serializable row holding an item id string per id.
 */
using System;

[Serializable]
public class SevendayawardData
{
	public int id;
	public string itemID;
}
