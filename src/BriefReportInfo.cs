using System.Collections.Generic;

/// <summary>
/// What the mission briefing shows for one stage: its name, text and picture, the fights left
/// ("remaining/total"), the drops, and per difficulty its level id, level, exp, coin and energy
/// cost with the stars already won; currentPower is the player's energy.
/// </summary>
public class BriefReportInfo
{
    public string sceneName;
    public string sceneDes;
    public string battleInfoIcon;
    public string strRemainCount;
    public int currentPower;
    public int levelCount;
    public List<int> dropIconIDs = new List<int>();
    public List<int> levelIDs = new List<int>();
    public List<int> sceneLevels = new List<int>();
    public List<int> exps = new List<int>();
    public List<int> moneys = new List<int>();
    public List<int> powers = new List<int>();
    public int[] starMark = new int[3];
}
