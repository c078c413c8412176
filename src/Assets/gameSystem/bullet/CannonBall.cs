/*
 * A falling projectile that explodes when it reaches the floor line. Init hands destruction to
 * BulletBehaviour.Boom and disables the display's BulletBehaviour component. InitGroundSign places
 * a marker effect at the predicted landing x. Each Fly call adds gravity to SpeedY while the next
 * step stays above FloorY; once it would not, Fly snaps Y to FloorY, calls Boom and sets IsDead.
 */
using System;
using UnityEngine;

using Assets.gameSystem.bullet;

namespace Assets.gameSystem.bullet
{
	public class CannonBall : BaseBullet
	{
		public CannonBall()
		{
		}

		public override void Init(CommandChannel channel, BulletInfo bulletInfo = null)
		{
			base.Init(channel, bulletInfo);
			destroyBullet = new BaseBullet.DestroyBullet(BulletBehaviour.Boom);
			dispearOnBecameInvisible = false;
			BulletBehaviour bb = DisplayObject.GetComponent<BulletBehaviour>();
			bb.enabled = false;
		}

		protected override void InitGroundSign()
		{
			if(bulletInfo.groundSignData != null)
			{
				base.InitGroundSign();
			}else{
				// Gravity 0 skips the marker, which also keeps the fall-time formula below from
				// dividing by zero.
				if(bulletInfo.Gravity!=0){
					Vector3 pos = new Vector3();
					// Fall time from rest is t = sqrt(|2h/g|); a height of 4.9 with gravity -9.8
					// gives t = 1, so the marker sits SpeedX units ahead of the current X. Any
					// starting SpeedY is left out of this estimate.
					float t = Mathf.Sqrt(Mathf.Abs(bulletInfo.HeightFromFloor*2/bulletInfo.Gravity));
					pos.x = bulletView.X + bulletInfo.SpeedX*t;
					pos.y = bulletInfo.FloorY;
					pos.z = gameObject.transform.position.z;
					EffectManager effManager = Channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
					EffectController eff = effManager.CreateEff(700043,
					                                            pos,
					                                            Vector3.zero,
					                                            new Vector3(1.0f, 0.45f, 1.0f),
					                                            EffectOption.LIFETIME_MAPPING,
					                                           	-1.0f,
					                                            false,
					                                            true);
					// The marker's Dispose is chained onto OnDestroyAction.
					OnDestroyAction += eff.Dispose;
				}
			}
		}

		protected override void InitUnusualData(BulletInfo bulletInfo){
			base.InitUnusualData(bulletInfo);
			if(bulletInfo.DirX == -1){
				Vector3 scale = bulletInfo.scaleVec;
				bulletInfo.SetScale(scale.x, scale.y, scale.z);
			}
		}

		public override void Fly(float _flyTime)
		{
			float distance = bulletInfo.SpeedY * _flyTime;
			// Velocity is updated before the step is recomputed: with SpeedY 2, gravity -10 and dt
			// 0.1, the step is first 0.2, then SpeedY becomes 1 and the step becomes 0.1.
			if(bulletView.Y + distance > bulletInfo.FloorY){
				bulletInfo.SpeedY += bulletInfo.Gravity * _flyTime;
				distance = bulletInfo.SpeedY * _flyTime;
			}else{ 
				bulletInfo.SpeedY = 0f;
				bulletView.Y = bulletInfo.FloorY;
				ShowDisplayState();
				BulletBehaviour.Boom(this);
				IsDead = true;
			}
			
			float tmp = (float)System.Math.Atan2(bulletInfo.SpeedY, bulletInfo.SpeedX) * BulletMath.Rad2Deg;
			if(bulletInfo.Gravity!=0){SetRotation(LimitRotation(tmp));}
			// After impact Y already sits on FloorY, so only X advances on this frame.
			if(!IsDead){
				bulletView.Y += distance;	
			}
			bulletView.X += bulletInfo.SpeedX * _flyTime;
		}
	}
}
