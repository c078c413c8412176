using System;

/// <summary>
/// Plain serializable row of the addons action table.
/// </summary>
[Serializable]
public class AddonsactionData
{
	public int id;
}
