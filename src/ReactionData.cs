/*
 * Serializable reaction row per role: cg name, dialogue, group type, weight and an hMin to hMax
 * range.
 */
using System;

[Serializable]
public class ReactionData
{
	public int id;
	public int roleID;
	public string cgName;
	public string dialogue;
	public int groupType;
	public int weight;
	public int hMin;
	public int hMax;
}
