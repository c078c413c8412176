/*
 * Serializable row with the same fields as LadyinthData: levels, presets, events, award icon.
 */
using System;

[Serializable]
public class MazeData
{
	public int id;
	public string name;
	public int preLevelID;
	public string randomPresets;
	public string eventID;
	public string awardIcon;
	public string descript;
}
