/*
 * Serializable likeability level row per role: needed experience, award items, property bonus,
 * event group and drama ids.
 */
using System;

[Serializable]
public class LikeabilityData
{
	public int id;
	public int roleID;
	public int level;
	public string name;
	public string iconID;
	public int needexp;
	public string awardItem;
	public string propBonus;
	public string eventGroupID;
	public string dramaID;
}
