/*
 * Holds one add-on's table values as public fields for a serializer to fill; the class has no
 * behaviour of its own.
 */
using System;

/// <summary>
/// Plain serializable row of the addons table. FILENAME is the table's number for
/// getSystemData.
/// </summary>
[Serializable]
public class AddonsData
{
	/// <summary>
	/// As a const it belongs to the type, so it is never part of a serialized row.
	/// </summary>
	public const int FILENAME = 1;

	public int id;
	public int modelID;
	public int whetherOpen;
	public string name;
	public int starLevel;
	public int additionLevel;
	public int type;
	public string descript;
	public string iconID;
	public string thumbIconID;
	public int groupID;
	public int enhanceLevel;
	public int enhanceGold;
	public int hp;
	public int coreHP;
	public float attackRatio;
	/// <summary>
	/// Six single skill ids, skillID and skillID1 to skillID5; passive skills come instead as one
	/// string in passiveSkillIDs.
	/// </summary>
	public int skillID;
	public int skillID1;
	public int skillID2;
	public int skillID3;
	public int skillID4;
	public int skillID5;
	public string passiveSkillIDs;
	public string attackMovieData;
	public int transformID;
	public int materialCount;
	public int specialType;
	public int specialValue;
	public int innateType;
	public int innateValue;
	public int weight;
	public int maxBreak;
	public int buffID;
	public int buffOdds;
	public float buffTime;
	public string buffType;
	public string script;
	public int splusSign;
	public string remouldIcon;
	public int remouldLevel;
}
