using System;

/// <summary>
/// Plain serializable row of the effect table. screenShake, screenFlash and hitMove are '|'
/// separated texts, empty when unused.
/// </summary>
[Serializable]
public class EffectData
{
	public int id;
	public string path;
	public string pathBack;
	public int soundID;
	public int sortingOrder;
	public float scale;
	public int followCombatant;
	public int randomRotation;
	public int dirX;
	public string buffBoneName;
	public string screenShake;
	public string screenFlash;
	public string hitMove;
}
