/*
 * Draws a thin vertical divider line in Unity's immediate-mode GUI layout.
 */
using UnityEngine;

public class DrawValues 
{
	public static void VLine()
	{
		GUILayout.BeginVertical("TextArea",GUILayout.Width(1));

			// Flexible space lets the one-pixel-wide strip stretch to the available height.
			GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical();
	}
}
