/*
 * Holds one icon's references: girl id, texture, shadow, lock label.
 */
using UnityEngine;

public class AGIconItem : MonoBehaviour {

	public int GirlId;
	public UITexture AGIconTexture;
	public GameObject Shadow;
	public UILabel TitleLockLabel;
}
