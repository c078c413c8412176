using System;

/// <summary>
/// Plain serializable row of the combine table.
/// </summary>
[Serializable]
public class CombineData
{
	public int id;
}
