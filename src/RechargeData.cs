/*
 * Serializable recharge row: store ids and names, goods count, cost, descriptions, icon, diamond
 * counts, activity and area.
 */
using System;

[Serializable]
public class RechargeData
{
	public int id;
	public string rechargeID;
	public int type;
	public int yesno;
	public string rechargeName;
	public int goodsNum;
	public string goodsName;
	public int rechargeCost;
	public string rechargeDes;
	public string boughtDes;
	public string rechargeIcon;
	public int diamondGetedCount;
	public int diamondBackCount;
	public int activity;
	public int area;
}
