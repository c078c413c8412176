/*
 * Serializable row pairing an id with a page number.
 */
using System;

[Serializable]
public class BookpointData
{
	public int id;
	public int pageNo;
}
