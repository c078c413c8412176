/*
 * Serializable row mapping a sound id to its path.
 */
using System;

[Serializable]
public class SoundData
{
	public int id;
	public string path;
}
