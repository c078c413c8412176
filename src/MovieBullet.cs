using System;
using System.Collections.Generic;
using Assets.gameSystem.bullet;
using UnityEngine;
using Spine;

/// <summary>
/// A bullet driven by a Spine skeleton animation. Hit testing starts off and is turned on when the
/// animation fires a "hitArea" event, which also rebuilds a trigger polygon collider from the
/// skeleton's hitArea bounding box. When the animation completes, both handlers are unsubscribed
/// and the bullet is marked dead. UpdateBullet has an empty body, so the base implementation is not
/// run from it.
/// </summary>
public class MovieBullet : BaseBullet
{
	protected SkeletonAnimation anim;
	protected BulletBehaviour bulletBehaviour;
	protected bool readyToTest = false;
	protected int _direction = 1;
	protected Rect _moveRect;

	private static Dictionary<string, int> gd;

	public MovieBullet()
	{
	}

	public override void Init(CommandChannel channel, BulletInfo bulletInfo = null)
	{
		base.Init(channel, bulletInfo);
		GameObject bulletObj = DisplayObject;
		anim = bulletObj.GetComponent<SkeletonAnimation>();
		// These subscriptions are removed again in OnMovieEnd, so each Init pairs with one
		// completion.
		anim.state.Complete += OnMovieEnd;
		anim.state.Event += OnEvent;

		bulletBehaviour = bulletObj.GetComponent<BulletBehaviour>();
		bulletBehaviour.TestEnabled = false;
		// Unboxing to Rect throws if the command returns null or any other type.
		_moveRect = (Rect)channel.PostCommand("getSceneMoveRect");
	}

	protected override BulletBehaviour GetBulletBehaviour()
	{
		BulletBehaviour bb = base.GetBulletBehaviour();
		// The behaviour's frame duration is fixed at 2 for every movie bullet.
		bb.DurationFrameNum = 2;
		return bb;
	}

	public override void UpdateBullet(float _flyTime)
	{
	}

	void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		switch(e.Data.name)
		{
		case "hitArea":
			readyToTest = true;
			// Writes false and then true, so the property is set on every event even when testing
			// is already on.
			bulletBehaviour.TestEnabled = false;
			bulletBehaviour.TestEnabled = true;
			GetHitArea(state);
			break;
		case "fire":
			break;
		}
	}

	void GetHitArea(Spine.AnimationState state)
	{
		GameObject bulletObj = DisplayObject;
		anim = bulletObj.GetComponent<SkeletonAnimation>();
		Spine.Slot slot = anim.skeleton.FindSlot("hitArea");
		// Assumes the box has four corners and reads eight floats, interleaved as x0, y0, x1, y1
		// and so on.
		int count = 4;
		Vector2[] vertices = new Vector2[count];
		float[] worldVerts = new float[count * 2];
		if (slot != null && slot.attachment != null) {
			// If the attachment is not a BoundingBoxAttachment, bb is null and the next call
			// throws.
			BoundingBoxAttachment bb = slot.attachment as BoundingBoxAttachment;
			
			worldVerts = new float[count * 2];
			
			bb.ComputeWorldVertices(slot.bone, worldVerts);
			for(int i=0; i < count; i++)
				{
					vertices[i].x = worldVerts[i * 2];
					vertices[i].y = worldVerts[i * 2 + 1];
				}
			
			PolygonCollider2D collider2D = bulletObj.GetComponent<PolygonCollider2D>();
			// When no polygon collider exists, every other Collider2D is removed before a trigger
			// polygon is added. An existing polygon is reused with its isTrigger left as it was.
			if(collider2D == null){
				Collider2D[] children = bulletObj.GetComponents<Collider2D>();
				foreach (Collider2D child in children)
				{
					UnityEngine.Object.Destroy(child);
				}
				collider2D = bulletObj.AddComponent<PolygonCollider2D>();
				collider2D.isTrigger = true;
			}
			collider2D.points = vertices;
		}
	}

	void OnMovieEnd(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		anim.state.Complete -= OnMovieEnd;
		anim.state.Event -= OnEvent;
		IsDead = true;
	}

	public override void Fly(float _flyTime)
	{
		if(bulletInfo.SpeedY>0){
			// The step uses Speed rather than SpeedY, with its sign taken from _direction. With
			// Speed 2, dt 0.5 and direction 1, the step is +1.
			var distance = bulletInfo.Speed * _flyTime * _direction;
			// The flip only affects later frames; this frame's step is still applied, so Y can
			// pass yMin or yMax once before turning back.
			if(bulletView.Y + distance < _moveRect.yMin || bulletView.Y + distance > _moveRect.yMax){
				_direction *= -1;
			}

			bulletView.Y += distance;
		}
	}

	protected override void UpdateSortingOrder(){
		base.UpdateSortingOrder();
	}
}
