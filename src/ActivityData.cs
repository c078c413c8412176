using System;

/// <summary>
/// Plain serializable row of the activity table. meter is the play limit counted under
/// meterdataID (0: no limit); goTo is the page the rules button opens.
/// </summary>
[Serializable]
public class ActivityData
{
	public int id;
	public int limitLevel;
	public int meter;
	public int meterdataID;
	public string goTo;
}
