using UnityEngine;

/// <summary>
/// Brings a role that is outside the battle camera's view back in: while its display is off the
/// screen it is pushed toward the screen at its move speed times extraSpeed. Added to the role's
/// display by the "OutScreenAI" script method.
/// </summary>
public class OutOfScreenAI : MonoBehaviour
{
	public float extraSpeed = 1f;

	protected RoleProxy _role;

	protected Camera _camera;

	public void Init(RoleProxy role)
	{
		_role = role;
		GameCamera gameCamera = role.channel.PostCommand("getGameCamera") as GameCamera;
		_camera = gameCamera == null ? null : gameCamera.camera;
		enabled = true;
	}

	void Update()
	{
		if (_role == null || _role.Destroyed || _role.isDead)
		{
			enabled = false;
			return;
		}
		if (_camera == null || _role.moveControl == null)
			return;
		Vector3 p = _camera.WorldToViewportPoint(transform.position);
		int dir = 0;
		if (p.x < 0)
			dir = 1;
		else if (p.x > 1)
			dir = -1;
		if (dir == 0)
			return;
		float x = _role.px + dir * _role.v_move * extraSpeed * Time.deltaTime;
		_role.moveControl.SetPos_fitZ(x, _role.py);
	}

	void OnDestroy()
	{
		_role = null;
		_camera = null;
	}
}
