/*
 * Serializable row giving an activity award type's LimitMin to LimitMax range and mail template
 * id.
 */
using System;

[Serializable]
public class RewardData
{
	public int id;
	public int ActivityAwardType;
	public int LimitMin;
	public int LimitMax;
	public int MailTemplateID;
	public int ActivityID;
}
