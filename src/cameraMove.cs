/*
 * Moves this object along its local z axis while one finger drags. Dragging above the touch start
 * moves it forward and below moves it back, at one unit per second whatever the drag distance. The
 * start point resets when the touch ends.
 */
using UnityEngine;

public class cameraMove : MonoBehaviour {
	public Vector2 touchBeganPosition;
	public Vector2 touchPosition;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount == 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				touchBeganPosition = Input.GetTouch(0).position;
			}
			if (Input.GetTouch(0).phase == TouchPhase.Moved){
				if(Input.GetTouch(0).position.y > touchBeganPosition.y){
					transform.Translate(new Vector3(0,0,1 * Time.deltaTime));
				}
				if(Input.GetTouch(0).position.y < touchBeganPosition.y){
					transform.Translate(new Vector3(0,0,-1 * Time.deltaTime));
				}
			}
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				touchBeganPosition = new Vector2(0,0);
			}
		}
	}
}
