using System;

/// <summary>
/// Plain serializable row of the guide table: the target area (posX, posY, poswidth, posheight),
/// the text box position and text; clickScreen 0 takes taps on the target only, 1 on the whole screen.
/// </summary>
[Serializable]
public class GuideData
{
	public int id;
	public int clickScreen;
	public string guidetext;
	public float textposX;
	public float textposY;
	public float posX;
	public float posY;
	public float poswidth;
	public float posheight;
}
