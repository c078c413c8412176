/*
 * Serializable row for a development entry: prices, free cooldown, combo counts, drop and lucky
 * data, display assets and refresh time.
 */
using System;

[Serializable]
public class DevelopmentData
{
	public int id;
	public string name;
	public int type;
	public int price;
	public int freeCD;
	public int maxCombo;
	public int combo;
	public int totleprice;
	public string drop;
	public string describe;
	public string equippreview;
	public int activeID;
	public string devIcon;
	public string devBg;
	public int coin;
	public string lucky;
	public int luckyDrop;
	public string coinDescript;
	public string weblink;
	public string refreshtime;
	public int developItemId;
	public int firstDev;
}
