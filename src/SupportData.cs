/*
 * Serializable support row: model, names and texts, count, piece id, quantity limit, skills and
 * icons.
 */
using System;

[Serializable]
public class SupportData
{
	public int id;
	public string model;
	public string name;
	public string title;
	public string describe;
	public string quotations;
	public int number;
	public int pieceID;
	public int quantityLimit;
	public string passiveSkillIDs;
	public string skillID;
	public string icon;
	public string battleIcon;
}
