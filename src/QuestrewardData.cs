/*
 * Serializable quest reward row with reward, description, icon and x position.
 */
using System;

[Serializable]
public class QuestrewardData
{
	public int id;
	public string reward;
	public string desc;
	public string icon;
	public int positionX;
}
