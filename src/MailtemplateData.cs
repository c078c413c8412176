/*
 * Serializable mail template row with item string, title and content.
 */
using System;

[Serializable]
public class MailtemplateData
{
	public int id;
	public string Items;
	public string title;
	public string content;
}
