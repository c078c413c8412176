/*
 * Serializable wheel row: reward, weight, real drop, broadcast text, VIP level and times.
 */
using System;

[Serializable]
public class WheeloffortuneData
{
	public int id;
	public int type;
	public string reward;
	public int weight;
	public int realDrop;
	public string broadcast;
	public int vip_level;
	public int times;
}
