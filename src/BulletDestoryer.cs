/*
 * Removes the linked BulletBehaviour once its renderer leaves every camera's view.
 */
using UnityEngine;

class BulletDestoryer : MonoBehaviour
{
	public BulletBehaviour BB;

	public void OnBecameInvisible ()
	{
		if (BB != null)
			BB.Remove ();
	}
}
