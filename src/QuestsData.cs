/*
 * Serializable quest row: icon, name, description, type, condition, score, goTo target and guild
 * award.
 */
using System;

[Serializable]
public class QuestsData
{
	public int id;
	public string icon;
	public string questName;
	public string questDesc;
	public int questType;
	public int questCond;
	public int score;
	public string goTo;
	public int guildaward;
}
