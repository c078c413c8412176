using System;

/// <summary>
/// Plain serializable row of the head icon table.
/// </summary>
[Serializable]
public class HeadiconData
{
	public int id;
}
