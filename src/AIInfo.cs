using System.Collections.Generic;

/// <summary>
/// One AI row of a monster (AiData): the distance band of each of its skills and the timing that
/// AIActionGroup_basic reads. Every attackInterval seconds an attack is tried with chance
/// attackRate (an interval of 0 tries every frame); every waitInterval seconds of moving an idle
/// of waitTime seconds is taken with chance waitRate (an interval of 0 never idles).
/// </summary>
public class AIInfo
{
	public AiData aiData;

	/// <summary>
	/// One entry per skill of the row, in skill_1..skill_4 order.
	/// </summary>
	public List<DataItem_AIActionDis> attackDisList = new List<DataItem_AIActionDis>();

	public float attackInterval = 0.5f;

	public float attackRate = 1f;

	public float waitInterval = 3f;

	public float waitRate = 0.3f;

	public float waitTime = 1f;

	public AIInfo(AiData aiData)
	{
		this.aiData = aiData;
	}
}
