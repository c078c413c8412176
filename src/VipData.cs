/*
 * Serializable VIP row: level, name, charge, award and per-level counts such as max power and
 * friends.
 */
using System;

[Serializable]
public class VipData
{
	public int id;
	public int level;
	public string name;
	public int charge;
	public int maxpower;
	public int freerebirth;
	public int getmoney;
	public string award;
	public int multibattle;
	public int maxFriend;
	public int maxInteract;
	public int buyEnergyTime;
	public int fastDuty;
	public int donateTime;
}
