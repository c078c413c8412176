using UnityEngine;

/// <summary>
/// A knockback: starts at vx and slows evenly to a stop after the given time, then ends itself.
/// It may push past the scene bounds by up to Cfg.HIT_BACK_OFFSET_X.
/// </summary>
public class Move_hurt : Move
{
	protected float _moveTime;

	protected float _elapsed;

	protected float _ax;

	public Move_hurt()
	{
	}

	/// <summary>
	/// For example vx 10 over 0.5 seconds slows by 20 per second.
	/// </summary>
	public void SetParam(float vx, float time)
	{
		this.vx = vx;
		vz = 0;
		_moveTime = time;
		_ax = time > 0 ? -vx / time : 0;
		_elapsed = 0;
	}

	public override void Update(float deltaTime)
	{
		if (_paused)
			return;
		_elapsed += deltaTime;
		if (_elapsed >= _moveTime || vx == 0)
		{
			moveControl.End(this);
			return;
		}
		x = moveControl.x + vx * deltaTime;
		x = Mathf.Min(x, SceneEditorData.SceneRight + Cfg.HIT_BACK_OFFSET_X);
		x = Mathf.Max(x, SceneEditorData.SceneLeft - Cfg.HIT_BACK_OFFSET_X);
		moveControl.SetPos_fitZ(x, role.py);
		// Stops rather than turning round when the slowdown would pass zero.
		float dv = _ax * deltaTime;
		if (Mathf.Abs(dv) >= Mathf.Abs(vx))
			vx = 0;
		else
			vx += dv;
	}
}
