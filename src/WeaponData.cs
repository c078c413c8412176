/*
 * Serializable weapon row: model, type and level data, attack and heat values, shooting timing,
 * skills, bullets, animations, breakthrough, buff and remould settings; FILENAME is an int
 * constant.
 */
using System;

[Serializable]
public class WeaponData
{
	public const int FILENAME = 74;

	public int id;
	public int modelID;
	public int whetherOpen;
	public string name;
	public int weaponType;
	public int starLevel;
	public int additionLevel;
	public int type;
	public string animationType;
	public string descript;
	public string thumbIconID;
	public int groupID;
	public int enhanceLevel;
	public int damageType;
	public int attack;
	public int coreAttack;
	public int enhanceGold;
	/// <summary>
	/// Heat settings are four floats: increase, recover wait, decrease and overheat recover time.
	/// </summary>
	public float heatIncrease;
	public float recoverWaitTime;
	public float heatDecrease;
	public float recoverOverHeatTime;
	public int power;
	/// <summary>
	/// power1 to power5 are separate numbered fields beside the unnumbered power.
	/// </summary>
	public int power1;
	public int power2;
	public int power3;
	public int power4;
	public int power5;
	public float hitPowerPhysical;
	public float hitPowerEnergy;
	public int skillID;
	public string passiveSkillIDs;
	public int transformID;
	public int materialCount;
	public string iconID;
	public string bulletID;
	public string weaponEffect;
	public int isContinueShoot;
	public float moveShootSpeed;
	public float startTime;
	public float shootRate;
	public float shootSpeed;
	public float waitTime;
	public float changeTime;
	public int specialType;
	public int specialValue;
	public string sceneWeaponIcon;
	public string firePot;
	public string upAnimation;
	public string downAnimation;
	public string weaponAnimation;
	public string grapeshot;
	public int weight;
	public int maxBreak;
	public string preloadUnitIds;
	public int lowBreakthrough;
	public int mediumBreakthrough;
	public int highBreakthrough;
	public int preBreakthrough;
	/// <summary>
	/// Buff settings: an int id and odds, a float time and a string type.
	/// </summary>
	public int buffID;
	public int buffOdds;
	public float buffTime;
	public string buffType;
	public string script;
	public int splusSign;
	/// <summary>
	/// Remould fields match OutfitData's: needed items as a string, gold, icon and level.
	/// </summary>
	public string remouldNeeditem;
	public int remouldGold;
	public string remouldIcon;
	public int remouldLevel;
}
