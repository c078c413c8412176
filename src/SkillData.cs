/*
 * Serializable skill row: role and action names, effect and bullet ids, timing strings, cooldown
 * and shooting, damage, buff, hit powers, display text and script; FILENAME is an int constant.
 */
using System;

[Serializable]
public class SkillData
{
	public const int FILENAME = 64;

	public int id;
	public string roleName;
	public string actionRole;
	public string actionAddon;
	public int continueMoveAction;
	public string feature;
	public string featureBG;
	public int isHideGun;
	public int effectID;
	/// <summary>
	/// An int bulletID sits beside a string bulletIDs; both are separate fields.
	/// </summary>
	public int bulletID;
	public string bulletIDs;
	public string hitPause;
	public float cooldown;
	public float shootRate;
	public int shootNum;
	public string noHitTime;
	public string hardBodyTime;
	public int damageType;
	public int power;
	public int buffID;
	public float buffRatio;
	public float buffDuration;
	public float hitPowerPhysical;
	public float hitPowerEnergy;
	public string iconID;
	public string describe;
	public string breakDescribe;
	public string name;
	public string skillType;
	public string data;
	public string script;
	public string preloadUnitIds;
}
