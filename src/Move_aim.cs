using UnityEngine;

/// <summary>
/// Walks straight to (toX, toZ) at v (times the role's speed ratio) and ends there. A speed of 0
/// means the role's own move speed.
/// </summary>
public class Move_aim : Move
{
	public Move_aim(float v)
	{
		this.v = v;
		defaultV = v;
	}

	public override void Start()
	{
		base.Start();
		if (defaultV <= 0)
			defaultV = role.v_move;
		if (v <= 0)
			v = defaultV;
	}

	public override void Update(float deltaTime)
	{
		if (_paused)
			return;
		// The goal is kept inside the walkable band, or it could never be reached.
		float goalZ = Mathf.Clamp(toZ, SceneEditorData.MoveBottom, SceneEditorData.MoveTop);
		float dx = toX - role.px;
		float dz = goalZ - role.py;
		float dis = Mathf.Sqrt(dx * dx + dz * dz);
		float speed = v * role.speedRatio;
		if (dis <= speed * deltaTime || dis == 0)
		{
			vx = 0;
			vz = 0;
			moveControl.SetPos_fitZ(toX, goalZ);
			moveControl.End(this);
			return;
		}
		vx = speed * dx / dis;
		vz = speed * dz / dis;
		base.Update(deltaTime);
	}
}
