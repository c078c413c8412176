/*
 * Holds a floating message's label and destroys its own panel.
 */
using UnityEngine;

public class FloatPanel : MonoBehaviour {
	public UILabel Content;
	public void Destroy()
	{
		NGUITools.Destroy (gameObject);
	}
}
