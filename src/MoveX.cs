/*
 * Horizontal slide that slows down linearly: SetParam sets ax = -vx/time, so speed reaches zero
 * after time seconds. Each frame moves x, clamps it to the scene bounds plus the hit-back offset,
 * and ends through MoveControl when the speed would cross zero or the time runs out.
 */
using UnityEngine;

public class MoveX : Move
{
	protected float moveTime;
	protected float startTime;
	protected float x_start;
	protected float y_start;
	protected float d_time{
		get{
			return Time.time-startTime;
		}
	}
	
	protected float ax;
	public bool locked;
	
	public MoveX()
	{
	}

	public override void Start()
	{
		base.Start();
		x_start=x;
		y_start=y;
	}
	
	public void SetParam (float vx,float time,bool locked=false)
	{
		this.vx=vx;
		moveTime=time;
		ax=-vx/time;
		startTime=Time.time;
		this.locked=locked;
	}

	public override void Update(float deltaTime)
	{
		x = moveControl.x;
		x += vx * deltaTime;
		x =Mathf.Min(x,SceneEditorData.SceneRight+Cfg.HIT_BACK_OFFSET_X);
		x =Mathf.Max(x,SceneEditorData.SceneLeft-Cfg.HIT_BACK_OFFSET_X);
		moveControl.SetPos_fitZ(x,y);
		
		float spd_x = ax * deltaTime;
		// With vx 10 and time 0.5, ax is -20; at 60 fps a step is about -0.33, so the move ends
		// once |vx| drops below that.
		if (Mathf.Abs(vx) < Mathf.Abs(spd_x) && spd_x !=0)
		{
			locked=false;
			moveControl.End(this);
			return;
		}

		vx += spd_x;

		if (d_time >= moveTime)
		{
			locked=false;
			moveControl.End(this);
		}
	}

	public override void End()
	{
		base.End();
	}
}
