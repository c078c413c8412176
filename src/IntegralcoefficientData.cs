/*
 * Serializable row giving a float coefficient for an activity, equipment or buff.
 */
using System;

[Serializable]
public class IntegralcoefficientData
{
	public int id;
	public int activityid;
	public int type;
	public int isclothes;
	public int equipID;
	public int buffid;
	public float coefficient;
}
