/*
 * Serializable outfit row: open flag, levels, defence and hp values, skills, hit recover data,
 * breakthrough and remould settings; FILENAME is an int constant.
 */
using System;

[Serializable]
public class OutfitData
{
	public const int FILENAME = 47;

	public int id;
	public int groupID;
	public int whetherOpen;
	public int type;
	public int enhanceLevel;
	public int starLevel;
	public int additionLevel;
	public int defence;
	public int coreDefence;
	public int hp;
	public int enhanceGold;
	public int coreHP;
	public string iconID;
	public string name;
	public int modelID;
	public int fireModelID;
	public string descript;
	public int skillID;
	/// <summary>
	/// Six passive skill strings: the unnumbered field plus numbered ones 1 to 5, each a separate
	/// field.
	/// </summary>
	public string passiveSkillIDs;
	public string passiveSkillIDs1;
	public string passiveSkillIDs2;
	public string passiveSkillIDs3;
	public string passiveSkillIDs4;
	public string passiveSkillIDs5;
	/// <summary>
	/// Same names and types as the MonsterData fields that MonsterInfo parses; nothing in this
	/// class parses them.
	/// </summary>
	public string hitRecoverData;
	public float toleranceRate;
	public int transformID;
	public int materialCount;
	public string thumbIconID;
	public int specialType;
	public int specialValue;
	public int weight;
	public int maxBreak;
	public int lowBreakthrough;
	public int mediumBreakthrough;
	public int highBreakthrough;
	public int preBreakthrough;
	public string script;
	public int splusSign;
	public string remouldNeeditem;
	public int remouldGold;
	public string remouldIcon;
	public int remouldLevel;
}
