/*
 * Serves as a base component for 2D trigger hits. Each Unity trigger callback (enter, stay, exit)
 * passes the other collider's GameObject and a phase code to CheckConditions. When it returns
 * true, HitTarget runs and then the OnHit delegate. The base class accepts every hit and does
 * nothing with it, so subclasses supply both. Init must be called to store the channel and info. A
 * static helper reads four corners of a Spine bounding box.
 */
using System;
using UnityEngine;
public class HitTestBehaviour : MonoBehaviour{
	
	public const int TRIGGER_ENTER = 0;//碰撞开始
	public const int TRIGGER_STAY = 1;//碰撞持续
	public const int TRIGGER_EXIT = 2;//碰撞结束
	
	protected CommandChannel _channel;
	protected GameObject _display;//自己的模型
	
	/// <summary>
	/// Opaque payload handed over in Init for subclasses.
	/// </summary>
	protected object _info;

	public Action OnHit;
	
	public virtual void Init(CommandChannel channel, object info){
		_channel = channel;
		_info = info;
		
		_display = gameObject;
	}
	
	protected virtual void OnTriggerEnter2D(Collider2D collider2D) {
		GameObject hitObj =collider2D.gameObject;
        
        if(CheckConditions(hitObj, TRIGGER_ENTER)) {
			HitTarget(hitObj);
			if(OnHit != null){
				OnHit();
			}
		}
	}
	
	/// <summary>
	/// Fires every physics step while the colliders overlap, so HitTarget and OnHit repeat unless
	/// CheckConditions rejects TRIGGER_STAY.
	/// </summary>
	protected virtual void OnTriggerStay2D(Collider2D collider2D) {
		GameObject hitObj = collider2D.gameObject;

		if(CheckConditions(hitObj, TRIGGER_STAY)) {
			HitTarget(hitObj);
			if(OnHit != null){
				OnHit();
			}
		}
	}
	
	protected virtual void OnTriggerExit2D(Collider2D collider2D) {
		GameObject hitObj = collider2D.gameObject;

		if(CheckConditions(hitObj, TRIGGER_EXIT)) {
			HitTarget(hitObj);
			if(OnHit != null){
				OnHit();
			}
		}
	}
	
	/// <summary>
	/// 碰撞检查条件
	/// </summary>
	protected virtual bool CheckConditions(GameObject target, int triggerType = TRIGGER_ENTER) {
		return true;
	}
	
	/// <summary>
	/// 碰撞目标
	/// </summary>
	protected virtual void HitTarget(GameObject target) {
	}
	
	protected virtual void OnDestroy(){
		_display = null;
		_channel = null;
		_info = null;
		OnHit = null;
	}

	//spine用的布局的bounding获取区域
	public static Vector2[] GetSpineArea(GameObject _display,string boneName){
		Vector2[] result = null;
		VisitHelper.visitAllCom<SkeletonAnimation>(_display, (anim)=>{
			var slot = anim.skeleton.FindSlot(boneName);
			if(slot!=null){
				if(slot.attachment!=null){
					// The slot's attachment is expected to be a BoundingBoxAttachment with at
					// least four vertices.
					var boundingbox = slot.attachment as Spine.BoundingBoxAttachment;
					boundingbox.ComputeWorldVertices(slot.bone, _colliderRect);
					// Vertices are packed as x,y pairs, so corner i reads x from index 2i and y
					// from 2i+1; corner 2, for example, reads [4] and [5].
					for(int i=0; i<4; i++){
						_colliderVectors[i].x = _colliderRect[i*2];
						_colliderVectors[i].y = _colliderRect[i*2+1];
					}
					result = _colliderVectors;
				}
			}
		});
		return result;
	}

	/// <summary>
	/// Static buffers shared by all calls and instances.
	/// </summary>
	private static float[] _colliderRect = new float[8];
	private static Vector2[] _colliderVectors = new Vector2[4];
}
