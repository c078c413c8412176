using UnityEngine;

/// <summary>
/// Walks to a point beside the target (dx in front of it on this role's side, dz off its depth)
/// that moves with the target, at v times the role's speed ratio (0 means the role's own move
/// speed), and ends there or when the target is gone. The move/moveBack action follows the way it
/// walks (Move.CheckAction).
/// </summary>
public class Move_follow : Move
{
	public RoleProxy target;

	public float dx;

	public float dz;

	public Move_follow(float v)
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
		if (target == null || target.isDead)
		{
			moveControl.End(this);
			return;
		}
		int side = role.px >= target.px ? 1 : -1;
		toX = target.px + side * dx;
		toZ = Mathf.Clamp(target.py + dz, SceneEditorData.MoveBottom, SceneEditorData.MoveTop);
		CheckAction();

		float distX = toX - role.px;
		float distZ = toZ - role.py;
		float dis = Mathf.Sqrt(distX * distX + distZ * distZ);
		float speed = v * role.speedRatio;
		if (dis <= speed * deltaTime || dis == 0)
		{
			vx = 0;
			vz = 0;
			moveControl.SetPos_fitZ(toX, toZ);
			moveControl.End(this);
			return;
		}
		vx = speed * distX / dis;
		vz = speed * distZ / dis;
		base.Update(deltaTime);
	}

	public override void Destroy()
	{
		target = null;
		base.Destroy();
	}
}
