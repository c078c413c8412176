/*
 * Serializable row holding one loading tip text by id.
 */
using System;

[Serializable]
public class LoadingtipsData
{
	public int id;
	public string tips;
}
