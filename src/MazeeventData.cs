/*
 * Serializable maze event row: layer, preset, type, property, icon, award and integration.
 */
using System;

[Serializable]
public class MazeeventData
{
	public int id;
	public int layerID;
	public int preset;
	public int Type;
	public string property;
	public string icon;
	public string award;
	public int integration;
}
