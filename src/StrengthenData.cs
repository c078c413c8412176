/*
 * Serializable row of six numbered float multiples per id.
 */
using System;

[Serializable]
public class StrengthenData
{
	public int id;
	public float multiple1;
	public float multiple2;
	public float multiple3;
	public float multiple4;
	public float multiple5;
	public float multiple6;
}
