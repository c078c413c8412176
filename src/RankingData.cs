/*
 * Serializable ranking row with icon, two names, tips and an isopen flag.
 */
using System;

[Serializable]
public class RankingData
{
	public int id;
	public string icon;
	public string name1;
	public string name2;
	public string tips;
	public int isopen;
}
