/*
 * Serializable row giving an activity's award and mail id for a minrank to maxrank band.
 */
using System;

[Serializable]
public class RankingawardData
{
	public int id;
	public int activeID;
	public int minrank;
	public int maxrank;
	public string rankingAward;
	public int mailID;
}
