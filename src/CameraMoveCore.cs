/*
 * Scrolls the camera vertically by mouse drag with inertia, keeping its local y between DOWN and
 * UP at fixed x 0 and z -526. Update runs UnityEdit each frame only while four static UI flags are
 * all clear. While the button is held, speed comes from how far the mouse moved vertically since
 * the previous frame, using oldmousey saved at the end of UnityEdit. After release, the speed
 * decays each frame until it is negligible. StartPosition places the camera 484 units below a
 * given y.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class CameraMoveCore : MonoBehaviour
{
		/// <summary>
		/// UP is the highest allowed local y and DOWN the lowest, so every position lies in
		/// -2391..-749.
		/// </summary>
		public const float UP = -749f;
		public const float DOWN = -2391f;

		private  Vector2 _mStart;
		private  Vector2 _mEnd;
		private  bool _isDrag;
		private float _deltaY;// 移动的幅度
    private float _currentSpeed;// 当前速度
		private float _currentTime;
    public double startTick = 0;
		public bool isGuide = false;
		 float oldmousey=0;
		/// <summary>
		/// Only the lower bound is clamped here. Example: y = -1000 gives -1484 and is kept; y =
		/// -2000 gives -2484, which is below DOWN, so DOWN is used.
		/// </summary>
		public void StartPosition(float y)
		{
			if(y-484<DOWN)
				{
					transform.localPosition = new Vector3(0,DOWN,-526);
				}
				else
				{
					transform.localPosition = new Vector3(0,y-484,-526);
				}
		}
		//编辑模式相关
		public void UnityEdit()
		{
		//点击响应
			if(Input.GetMouseButtonDown(0))
			{
				_isDrag = true;
				// DateTime ticks are 100 ns, so the 10000-tick threshold below means the drag
				// starts moving once the press has lasted more than 1 ms.
				startTick = System.DateTime.Now.Ticks;
				
			}
#region 拖动相关
if(Input.GetMouseButton(0) && (System.DateTime.Now.Ticks - startTick) > 10000)
			      {
			        // Example: the mouse rose 50 px since the last frame, so speed is 10 and the
			        // camera moves down by 10 * deltaTime, because the translation uses -speed.
			        _currentSpeed =  (Input.mousePosition.y-oldmousey) * 0.2f;//速度设定为鼠标本帧移动距离的0.2倍
							// The next y is predicted first; if it would pass a bound, the camera
							// snaps to that bound and the momentum is zeroed instead of moving.
							if(transform.localPosition.y - _currentSpeed * Time.deltaTime>UP)
							{
									transform.localPosition = new Vector3(0,UP,-526);
									_currentSpeed = 0;
							}
							else if(transform.localPosition.y - _currentSpeed * Time.deltaTime<DOWN)
							{
									transform.localPosition = new Vector3(0,DOWN,-526);
									_currentSpeed = 0;
							}
							else
			       		 this.transform.Translate(new Vector3(0, -_currentSpeed * Time.deltaTime, 0), Space.World);//移动相应的距离
			      }
			else if (System.Math.Abs(_currentSpeed) > 0.00001f)//点击停止
			  {
			    // Example: a speed of 10 becomes 8, 6.4, 5.12… on later frames, until it drops
			    // under 0.00001 and this branch stops running.
			    _currentSpeed = _currentSpeed * 0.8f;//速度每帧衰减到0.8倍原来
							if(transform.localPosition.y - _currentSpeed * Time.deltaTime>UP)
							{
									transform.localPosition = new Vector3(0,UP,-526);
									_currentSpeed = 0;
							}
							else if(transform.localPosition.y - _currentSpeed * Time.deltaTime<DOWN)
							{
									transform.localPosition = new Vector3(0,DOWN,-526);
									_currentSpeed = 0;
							}
							else
			    	 this.transform.Translate(new Vector3(0, -_currentSpeed * Time.deltaTime, 0), Space.World);//移动
			  }
				#endregion
				//鼠标抬起
			  if (Input.GetMouseButtonUp(0))
			  {
			    _isDrag = false;
			  }
				//记录鼠标位置
				oldmousey = Input.mousePosition.y;
		}

void Start () 
{
		
}

void Update () 
{
// Drags are ignored while any of these panels has set its flag; for example, UIBriefReport sets
// isBRFlag while its briefing is open.
if ( !GuideModule.isGuideFlag && !UIBriefReport.isBRFlag && !UIUserInfo.isInfoFlag && !ChatModule.isChatDis )
	{
		UnityEdit();
	}
}

}
