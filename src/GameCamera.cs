using UnityEngine;

/// <summary>
/// The battle camera (on the camera's object). It follows the controlled role, keeping its centre
/// between cameraLeft and cameraRight and between cameraBottom and cameraTop (the scene edges
/// minus half the view, set by EnemyManager and the enemy parts). _currentPos is the centre it was
/// last set to.
/// </summary>
public class GameCamera : MonoBehaviour
{
	public float cameraLeft = float.MinValue;

	public float cameraRight = float.MaxValue;

	public float cameraBottom = float.MinValue;

	public float cameraTop = float.MaxValue;

	public Vector3 _currentPos;

	/// <summary>
	/// Half the view in world units across; the view height is twice the orthographic size.
	/// </summary>
	public float halfViewWidth
	{
		get { return halfViewHeight * Screen.width / Screen.height; }
	}

	public float halfViewHeight
	{
		get { return camera.orthographicSize; }
	}

	public Vector3 GetRealCameraPos()
	{
		return transform.position;
	}

	/// <summary>
	/// Centres on the role's position within the bounds; where the bounds are narrower than the
	/// view, the centre of the bounds is used. The camera's own z stays. A shake (the Shake beside
	/// it) moves the camera off that centre by its offset.
	/// </summary>
	public void SetRolePosition(Vector3 rolePos, int dirX)
	{
		_currentPos.x = Fit(rolePos.x, cameraLeft, cameraRight);
		_currentPos.y = Fit(rolePos.y, cameraBottom, cameraTop);
		_currentPos.z = transform.position.z;
		Shake shake = GetComponent<Shake>();
		transform.position = shake == null ? _currentPos : new Vector3(_currentPos.x + shake.offsetX, _currentPos.y + shake.offsetY, _currentPos.z);
	}

	protected float Fit(float value, float min, float max)
	{
		if (min > max)
			return (min + max) / 2;
		return Mathf.Clamp(value, min, max);
	}
}
