using UnityEngine;

// 弹射
public class Push : MonoBehaviour
{
	public Combatant Combatant;

	public Vector2 StartSpeed;		//	初始速度

	public float Friction;		// 	摩擦系数

	public float FloorY;	// 	地面Y坐标

	public float Gravity;		// 	重力

	public Vector2 _curSpeed;

	protected bool _land;

	public void Start(){
		// A push with no vertical speed starts on the ground and only slides.
		if(StartSpeed.y == 0){
			_land = true;
		}
		_curSpeed = StartSpeed;
	}

	public void FixedUpdate(){
		var roleProxy = Combatant.roleProxy;

		if(_land){
			// Friction always opposes the current direction and stops at 0.
			_curSpeed.x = Mathf.MoveTowards(_curSpeed.x, 0f, Friction * Time.deltaTime);
		}else{
			_curSpeed.y +=  Gravity;
		}
	}
}
