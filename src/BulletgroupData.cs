/*
 * Serializable row describing a bullet group: bullet, targets, count, interval.
 */
using System;

[Serializable]
public class BulletgroupData
{
	public int id;
	public string bulletName;
	public int bulletID;
	public string targetPositions;
	public int bulletNum;
	public int isRandom;
	public float interval;
}
