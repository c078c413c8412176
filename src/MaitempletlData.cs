/*
 * Serializable row with the same four fields as MailtemplateData.
 */
using System;

[Serializable]
public class MaitempletlData
{
	public int id;
	public string Items;
	public string title;
	public string content;
}
