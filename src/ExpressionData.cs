/*
 * Serializable row giving a character's base frame, face prefix and face offsets.
 */
using System;

[Serializable]
public class ExpressionData
{
	public int id;
	public string character;
	public string baseFrame;
	public string facePrefix;
	public int faceX;
	public int faceY;
}
