/*
 * Fades a role out and removes it. InitFuc sets alpha to 1, then either starts at once or waits
 * maxRemoveTime seconds; alpha then falls 0.1 per frame, and at 0 the role leaves the stage and
 * this component destroys itself.
 */
using UnityEngine;

public class RoleDisappear : MonoBehaviour {
	private RoleProxy roleProxy;
	private float timeCounter;
	public bool IsStarted;
	public float maxRemoveTime = 3f;
	// Use this for initialization
	private void Start () {
		
	}

	public void InitFuc(RoleProxy roleProxy,bool isStart=true) {
		this.roleProxy = roleProxy;
		this.roleProxy.combatant.displayBehaviour.alpha = 1;
		IsStarted = isStart;
	}
	
	// Update is called once per frame
	private void Update () {
		
		if (IsStarted == false) {
			timeCounter += Time.deltaTime;
			if (timeCounter > maxRemoveTime) {
				IsStarted = true;
			}
		} else {
			roleProxy.combatant.displayBehaviour.alpha -=1f/ 10;
			if (roleProxy.combatant.displayBehaviour.alpha <= 0) {
				roleProxy.RemovFromStage();
				Destroy(this);
			}
		}
	}
}
