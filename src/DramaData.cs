/*
 * Serializable row for one drama line: dialogue, sound, effects, background and up to four
 * characters, each chN paired with chNact.
 */
using System;

[Serializable]
public class DramaData
{
	public int id;
	public int groupID;
	public int type;
	public string name;
	public string dialogue;
	public int soundID;
	public string screeneffect;
	public string background;
	public int ch1;
	public string ch1act;
	public int ch2;
	public string ch2act;
	public int ch3;
	public string ch3act;
	public int ch4;
	public string ch4act;
	public string live2Dact;
	public string battleScript;
}
