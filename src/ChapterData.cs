using System;

/// <summary>
/// Plain serializable row of the chapter table. awardStar1 to awardStar3 are the star counts of the
/// three chapter rewards, award1 to award3 their items ("id,num;id,num").
/// </summary>
[Serializable]
public class ChapterData
{
	public int id;
	public string name;
	public string engname;
	public int type;
	public int isdaily;
	public string mapIconID;
	public int thumbIconID;
	public int awardStar1;
	public int awardStar2;
	public int awardStar3;
	public string award1;
	public string award2;
	public string award3;
}
