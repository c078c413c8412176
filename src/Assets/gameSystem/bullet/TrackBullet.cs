/*
 * A homing bullet that steers toward a point set through setTargetPos. Each Fly first calls
 * SetSpeed, which ramps speedFactor toward 1, turns curAngle toward the target's bearing at
 * angleVelocity degrees per second, and derives SpeedX and SpeedY from that heading. Fly then
 * moves the view and marks the bullet dead once the look-ahead position is within 0.01 of the
 * target on both axes. GetBulletBehaviour adds a TrackBulletBehaviour when the display object
 * lacks one.
 */
using System;
using UnityEngine;

namespace Assets.gameSystem.bullet
{
	public class TrackBullet : BaseBullet
	{
		public float speedFactor;
		public float curAngle;
		public float targetAngle;
		private float _targetX,_targetY,_targetZ;
		/// <summary>
		/// Turn rate, in degrees per second of Time.deltaTime.
		/// </summary>
		public float angleVelocity = 360;

		public TrackBullet()
		{
			destroyBullet = new BaseBullet.DestroyBullet(TrackBulletBehaviour.Timeout);
			isMultipleTarget = false;
		}

		public void Following(){
		}
		
		public override void Init (CommandChannel channel, BulletInfo bulletInfo = null)
		{
			base.Init (channel, bulletInfo);
			dispearOnBecameInvisible = false;
			speedFactor = 0.5f;
			TrackBulletBehaviour bb = DisplayObject.GetComponent<TrackBulletBehaviour>();
			bb.DurationFrameNum = 0;
			if(bulletInfo.LocalFileData.explodeEffectId>0){
				bb.HurtEnabled = !(bulletInfo.LocalFileData.explodeEffectId>0);
			}
		}

		/// <summary>
		/// Base InitUnusualData is not called here; only Speed is copied from bulletData.
		/// </summary>
		protected override void InitUnusualData (BulletInfo bulletInfo)
		{
			bulletInfo.Speed = bulletInfo.bulletData.speed;
		}

		protected override BulletBehaviour GetBulletBehaviour ()
		{
			GameObject bulletObj = DisplayObject;
			TrackBulletBehaviour bb = bulletObj.GetComponent<TrackBulletBehaviour>();
			if(bb == null)
			{
				bb = bulletObj.AddComponent<TrackBulletBehaviour>();
			}
			bb.Bullet = this;
			return bb;
		}

		/// <summary>
		/// Until this is called, the target is (0, 0, 0), the fields' default values.
		/// </summary>
		public void setTargetPos(float _x,float _y,float _z){
			_targetX = _x;
			_targetY = _y;
			_targetZ = _z;
		}

		private void SetSpeed(){
			// Uses Time.deltaTime rather than Fly's _flyTime; starting from 0.5, the factor
			// reaches 1 after 0.25 s in total.
			speedFactor += Time.deltaTime * 2;
			if(speedFactor > 1){
				speedFactor = 1;
			}
			targetAngle = (float)(Math.Atan2(_targetY - bulletView.Y , _targetX - bulletView.X) * 57.29578f);

			while(targetAngle < 0){
				targetAngle += 360;
			}

			// Both angles are kept in [0, 360), so the difference below lies in (-360, 360).
			targetAngle %= 360;
			
			float dif = targetAngle - curAngle;
			
			float dif2 = Mathf.Abs(dif);

			// Turns the short way round. With current 350 and target 10, dif is -340, so the sign
			// flips to +1 and the heading climbs through 360 back to 10. At 60 fps the step is 6
			// degrees and is not clamped to the remaining difference.
			curAngle += (dif2 < 180 ? 1 : -1) * Mathf.Sign(dif) * angleVelocity * Time.deltaTime;
			
			while(curAngle < 0){
				curAngle += 360;
			}

			curAngle %= 360;
			
			
			// 0.017453292 is the same degrees-to-radians factor as BulletMath.Deg2Rad.
			bulletInfo.SpeedX = (float)Math.Cos(curAngle * 0.017453292f) * bulletInfo.Speed * speedFactor;
			bulletInfo.SpeedY = (float)Math.Sin(curAngle * 0.017453292f) * bulletInfo.Speed* speedFactor;
			
		}

		public float GetCurAngle(){
			return this.curAngle;
		}
		
		public override void Fly (float _flyTime)
		{
			SetSpeed();
			// This check looks one frame's step ahead.
			float offsetX = Math.Abs(bulletView.X + bulletInfo.SpeedX * _flyTime - _targetX);
			float offsetY = Math.Abs(bulletView.Y + bulletInfo.SpeedY * _flyTime - _targetY);

			// The offsets use the speed from before this override. Within 0.1 in x, horizontal
			// speed becomes 0.01 for this step.
			if( offsetX < 0.1 ){
				bulletInfo.SpeedX = 0.01f;
			}
			
			bulletView.X += bulletInfo.SpeedX * _flyTime;
			bulletView.Y += bulletInfo.SpeedY * _flyTime;
			bulletView.RotationZ = GetCurAngle();

			// Death is judged on the look-ahead offsets, not on the position just moved to.
			if(offsetX < 0.01 && offsetY < 0.01){
				IsDead = true;
			}
		}

	}
}
