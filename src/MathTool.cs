using UnityEngine;

/// <summary>
/// Conversion factors between degrees and radians.
/// </summary>
public class MathTool
{
	public MathTool ()
	{
	}

	// convert degree to radian
	public static float DEGTORAD = Mathf.PI / 180;
	/// <summary>
	/// Multiply radians by this to get degrees.
	/// </summary>
	public static float RADTODEG = 180 / Mathf.PI;
}
