using UnityEngine;

/// <summary>
/// One attack option of an AI: the skill to cast (actionInfo) and the band around the target it is
/// cast from: more than dis_min and at most dis_max away in x, and less than dis_z away in z. The
/// role reaches the band with moveAction at moveSpeed, standing a random distance inside it.
/// </summary>
public class DataItem_AIActionDis
{
	public ActionInfo actionInfo;

	public float dis_min = 0f;

	public float dis_max = 3f;

	public float dis_z = 0.5f;

	/// <summary>
	/// The facing for the attack: 0 faces the target, 1000000 keeps the current facing, any other
	/// value is used as is (see AIAttack).
	/// </summary>
	public int faceDir = 0;

	/// <summary>
	/// True tracks the target while moving (Move_follow); false heads for a point fixed at the
	/// start (Move_aim).
	/// </summary>
	public bool followTarget = true;

	public string moveAction = "move";

	public float moveSpeed;

	public float waitTime = 1f;

	public DataItem_AIWaitTime dataItem_AIWaitTime = new DataItem_AIWaitTime(1f, 1f);

	public DataItem_AIActionDis(ActionInfo actionInfo = null)
	{
		this.actionInfo = actionInfo;
	}

	/// <summary>
	/// Drawn on every read, inside the x band.
	/// </summary>
	public float randomDisX
	{
		get { return Random.Range(dis_min, dis_max); }
	}

	/// <summary>
	/// Drawn on every read, inside the z band on either side of the target.
	/// </summary>
	public float randomDisZ
	{
		get { return Random.Range(-dis_z, dis_z); }
	}

	/// <summary>
	/// A point in the band on the role's side of the target, as (x, z). Without a target it is the
	/// point randomDisX ahead of the role.
	/// </summary>
	public Vector2 GetTargetPosition(RoleProxy role, RoleProxy target)
	{
		if (target == null)
			return new Vector2(role.px + role.dirX * randomDisX, role.py);
		int side = role.px >= target.px ? 1 : -1;
		return new Vector2(target.px + side * randomDisX, target.py + randomDisZ);
	}

	public DataItem_AIActionDis clone()
	{
		DataItem_AIActionDis item = new DataItem_AIActionDis(actionInfo);
		item.dis_min = dis_min;
		item.dis_max = dis_max;
		item.dis_z = dis_z;
		item.faceDir = faceDir;
		item.followTarget = followTarget;
		item.moveAction = moveAction;
		item.moveSpeed = moveSpeed;
		item.waitTime = waitTime;
		item.dataItem_AIWaitTime = dataItem_AIWaitTime.clone();
		return item;
	}
}
