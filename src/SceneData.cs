/*
 * Serializable scene row: chapter, up to two prerequisite scenes, icons, map position, limits,
 * cost and difficulty ids.
 */
using System;

[Serializable]
public class SceneData
{
	public int id;
	public string name;
	public int chapterID;
	public int preSceneID;
	public int preSceneID2;
	public int sceneType;
	public string icon;
	public string thumbIconID;
	public string descript;
	public int positionX;
	public int positionY;
	public int fightLimit;
	public int costPower;
	public string awardIcon;
	public int difficulty;
	/// <summary>
	/// Three separate ids, one per difficulty named easy, normal and hard.
	/// </summary>
	public int easyID;
	public int normalID;
	public int hardID;
	public int activeID;
	public int bossScene;
	public int venus;
	public int time;
}
