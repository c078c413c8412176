/*
 * Serializable task row: name, description, condition, complete value, award, open flag, customs
 * and prerequisite task.
 */
using System;

[Serializable]
public class TaskData
{
	public int id;
	public string taskName;
	public string taskDescription;
	public int condition;
	public int complete;
	public string award;
	public int open;
	public int customs;
	public int preTaskID;
	public string icon;
}
