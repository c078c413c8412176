/*
 * Serializable row linking a tower floor to its scene, activity, chapter and first award.
 */
using System;

[Serializable]
public class TowerData
{
	public int id;
	public int floorID;
	public int SceneID;
	public int activeID;
	public int chapterID;
	public string firstAward;
}
