using System;

/// <summary>
/// Plain serializable row of the exchange table.
/// </summary>
[Serializable]
public class ExchangeData
{
	public int id;
	public int teckpt;
}
