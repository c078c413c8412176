/*
 * Serializable notice row with icon, type, goTo target and activity id.
 */
using System;

[Serializable]
public class NoticeData
{
	public int id;
	public string icon;
	public int type;
	public string goTo;
	public int activityId;
}
