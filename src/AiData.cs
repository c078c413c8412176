using System;

/// <summary>
/// Plain serializable row of the AI table. skill_1 to skill_4 are skill ids, 0 when unused.
/// </summary>
[Serializable]
public class AiData
{
	public int id;
	public int skill_1;
	public int skill_2;
	public int skill_3;
	public int skill_4;
}
