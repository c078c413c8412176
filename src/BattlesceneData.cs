/*
 * Serializable row holding one battle stage's costs, experience and coin rewards, wave and time
 * settings, buffs, scripts and drop groups.
 */
using System;

[Serializable]
public class BattlesceneData
{
	public int id;
	public string name;
	public int sceneLevel;
	public int costPower;
	public int returnPower;
	public int mainExp;
	public int fightExp;
	public int coin;
	public int extraExp;
	public int waveNumber;
	public int additionLevel;
	public int timeLimit;
	public int winOnTimeOut;
	public int additionTime;
	public string waveAward;
	public string feats;
	public int maxReviveTime;
	/// <summary>
	/// Five numbered drop slots, each dropGroupN paired with its float dropRatioN; all are separate
	/// fields, not an array.
	/// </summary>
	public int dropGroup1;
	public float dropRatio1;
	public int dropGroup2;
	public float dropRatio2;
	public int dropGroup3;
	public float dropRatio3;
	public int dropGroup4;
	public float dropRatio4;
	public int dropGroup5;
	public float dropRatio5;
	public string sceneConfigID;
	public string sceneMap;
	public int type;
	public string scenemission;
	public string scenegoalRequest;
	public string scenegoalAward;
	public int scoreLimite;
	public string playerBuffs;
	public string enemyBuffs;
	public string battleScript;
	public string preloadIds;
	public int doubleGirl;
	public int rechallenge;
	public int DedutTimes;
}
