/*
 * Serializable configuration row holding a key, its value and a description.
 */
using System;

[Serializable]
public class SysconfData
{
	public int id;
	public string key;
	public string value;
	public string desc;
}
