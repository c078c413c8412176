/*
 * Serializable level row with prerequisite level, random presets, event ids and award icon.
 */
using System;

[Serializable]
public class LadyinthData
{
	public int id;
	public string name;
	public int preLevelID;
	public string randomPresets;
	public string eventID;
	public string awardIcon;
	public string descript;
}
