using System;

/// <summary>
/// Plain serializable row of the drop table.
/// </summary>
[Serializable]
public class DropData
{
	public int id;
}
