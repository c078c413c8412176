using System;

/// <summary>
/// Plain serializable row of the scene goal table.
/// </summary>
[Serializable]
public class ScenegoalData
{
	public int id;
	public int type;
	public string arg1;
	public string arg2;
	public string descript;
}
