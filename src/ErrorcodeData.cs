/*
 * Serializable row mapping an error code id to its content and comment.
 */
using System;

[Serializable]
public class ErrorcodeData
{
	public int id;
	public string content;
	public string comment;
}
