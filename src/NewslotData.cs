/*
 * Serializable slot row: display data, base stats with per-level increases, enhance limits and
 * costs, a buff and purify data.
 */
using System;

[Serializable]
public class NewslotData
{
	public int id;
	public string name;
	public string descript;
	public string icon;
	public int starLevel;
	public int type;
	public int attack;
	public int defence;
	public int hp;
	public int attackUp;
	public int defenceUp;
	public int hpUp;
	public int maxenhanceLevel;
	public int exp;
	public int enhanceNeedgold;
	public string slotBuff;
	public int maxrefineLevel;
	/// <summary>
	/// Three numbered purify descriptions, then purify, its needed items, gold and returned items,
	/// all kept as strings.
	/// </summary>
	public string purifydescript;
	public string purifydescript2;
	public string purifydescript3;
	public string purify;
	public string purifyNeeditem;
	public string purifyNeedgold;
	public string purifyitemReturn;
}
