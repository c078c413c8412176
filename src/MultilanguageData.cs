/*
 * Serializable row holding text content and its language per id.
 */
using System;

[Serializable]
public class MultilanguageData
{
	public int id;
	public string content;
	public string language;
}
