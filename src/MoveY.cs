/*
 * Vertical-lane mover that, unlike the base class, builds up its own x and y instead of re-reading
 * the role, and keeps the stored z when writing back.
 */
using UnityEngine;

public class MoveY : Move
{


	public MoveY()
	{
	}


	public override void Update(float deltaTime)
	{
		x += vx * deltaTime;
		y += vz * deltaTime;
		if (y>SceneEditorData.MoveTop && vz>0)
		{
			y = SceneEditorData.MoveTop;
		}
		else if (y<SceneEditorData.MoveBottom && vz<0)
		{
			y = SceneEditorData.MoveBottom;
		}
		
		moveControl.SetPos_y(x, y);
		x=moveControl.x;
	}
}
