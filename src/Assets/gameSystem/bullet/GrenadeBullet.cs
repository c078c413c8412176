/*
 * A bouncing projectile. Each Fly adds gravity to SpeedY while the next step stays above FloorY.
 * At the floor it reverses and damps SpeedY and damps SpeedX. Once vertical speed has died out, it
 * calls BulletBehaviour.Boom and sets IsDead, but only while the behaviour's TestEnabled is on.
 * Setting IsDead to true also moves the bullet to TO_BE_REMOVE.
 */
using System;
using UnityEngine;

using Assets.gameSystem.bullet;

namespace Assets.gameSystem.bullet
{
	public class GrenadeBullet : BaseBullet
	{
		public GrenadeBullet()
		{
		}

		public override void Init(CommandChannel channel, BulletInfo bulletInfo = null)
		{
			base.Init(channel, bulletInfo);
			destroyBullet = new BaseBullet.DestroyBullet(BulletBehaviour.Boom);
			BulletBehaviour bb = DisplayObject.GetComponent<BulletBehaviour>();
			// Inside this branch the assigned expression is always false, so an explodeEffectId
			// above 0 turns HurtEnabled off; otherwise HurtEnabled keeps its previous value.
			if(bulletInfo.LocalFileData.explodeEffectId>0){
				bb.HurtEnabled = !(bulletInfo.LocalFileData.explodeEffectId>0);
			}
		}
		
		protected override void InitGroundSign()
		{
			if(bulletInfo.groundSignData != null)
			{
				base.InitGroundSign();
			}else{
				// Unlike CannonBall, the marker here also needs ShowGroundSign. Gravity 0 skips
				// it, which avoids dividing by zero in the fall-time formula.
				if(bulletInfo.Gravity !=0 && bulletInfo.ShowGroundSign){
					Vector3 pos = new Vector3();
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
					OnDestroyAction += eff.Dispose;
				}
			}
		}

		public override bool IsDead
		{
			get{
				return base.IsDead;
			}
			// Setting false only stores the flag; the state changes only when the value is true.
			set{
				_isDead = value; 
				if(_isDead){
					SetState(BulletState.TO_BE_REMOVE);
				}
			}
		}

		protected override void InitUnusualData(BulletInfo bulletInfo){
			base.InitUnusualData(bulletInfo);
		}

		public override void Fly(float _flyTime)
		{
			float distance = bulletInfo.SpeedY * _flyTime;
			if(bulletView.Y + distance > bulletInfo.FloorY){
				bulletInfo.SpeedY += bulletInfo.Gravity * _flyTime;
				distance = bulletInfo.SpeedY * _flyTime;
			}else{ 
				// At rest on the floor the grenade waits with zero vertical speed. If TestEnabled
				// is off, it stays there and this branch is retried on the next call.
				if(System.Math.Abs(bulletInfo.SpeedY) <= 0.0001f){
					bulletInfo.SpeedY = 0f;
					if(_bulletBehaviour.TestEnabled)
					{
						BulletBehaviour.Boom(this);
						IsDead = true;
					}
				}else{
					// On a bounce, SpeedY -5 becomes 4.5 and SpeedX 10 becomes 0.7 × 0.9 × 10 =
					// 6.3. The variable distance still holds the pre-bounce step, so Y moves by it
					// this frame and the reversed speed applies from the next frame.
					bulletInfo.SpeedY = -BulletMath.Bounce(bulletInfo.SpeedY);
				}
				bulletInfo.SpeedX = BulletMath.Bounce(0.7f * bulletInfo.SpeedX);
			}

			// Snaps tiny horizontal speed to exactly zero, so the repeated 0.63 damping comes to
			// an end.
			if(System.Math.Abs(bulletInfo.SpeedX) < 0.0001f){
				bulletInfo.SpeedX = 0;
			}

			float tmp = (float)System.Math.Atan2(bulletInfo.SpeedY, bulletInfo.SpeedX) * BulletMath.Rad2Deg;
			if(bulletInfo.Gravity!=0){SetRotation(LimitRotation(tmp));}
			bulletView.Y += distance;			
			bulletView.X += bulletInfo.SpeedX * _flyTime;
		}
	}
}
