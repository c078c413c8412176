using UnityEngine;

/// <summary>
/// Spins the object around Z at angleVelocity degrees per second. X and Y rotation are reset to
/// zero.
/// </summary>
public class Rotate : MonoBehaviour
{
	public float angleVelocity = 180f;


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		var rotateZ = transform.rotation.eulerAngles.z;
		rotateZ += Time.deltaTime * angleVelocity;
		transform.rotation = Quaternion.Euler(0, 0, rotateZ);
	}
}
