/*
 * Gives one bullet's scripts its owner and target as variables, plus script-callable methods that
 * spawn bullets, apply buffs, change the bullet's motion, power or lifetime, knock enemies back,
 * or heal and thump through the owner. The constructor registers everything through
 * AddBasicMethods and captures the owner's RoleProxy at that moment. UpdateOwner is called later
 * to refresh "role", "target" and the _role field that HitBackEnemys and the method fallback use.
 * Variables this script lacks are looked up in the owning combatant's script, and methods in
 * _role's script.
 */
using System;
using Assets.gameSystem.bullet;
using UnityEngine;
using Role;

namespace BattleScript
{
	public class BulletScript:GameScript {
		protected BaseBullet _bullet;
		protected RoleProxy _role;
		public BulletScript(CommandChannel channel,BaseBullet bullet): base(channel){
			_bullet = bullet;  
			AddBasicMethods();

		}

		/// <summary>
		/// Until this runs, _role is null, so HitBackEnemys returns early and GetMethod has no
		/// fallback. "target" is the owner's Target at the time of the call and is not kept current
		/// afterwards.
		/// </summary>
		public void UpdateOwner(){
			Combatant cbt = _bullet.bulletInfo.Combatant;  
			if(cbt!=null)
			{
				_role = cbt.roleProxy;
				//技能归属者
				AddVariable("role",_role);  
				//目标角色
				AddVariable("target",cbt.roleProxy.Target);
			}
		}
		//清除当前buff记录的施放者
		public void ClearOwner(){ 
			RemoveVariable("role"); 
			RemoveVariable("target"); 
		}
		public override void AddBasicMethods(){ 
			base.AddBasicMethods();
			// This value is captured once by the closures below and is not changed by UpdateOwner.
			// If the bullet has no combatant here, "role" is null, CreateBuffToOwner does nothing,
			// and RestoreLife, RestoreTargetLife and Thump are never registered.
			RoleProxy role = _bullet.bulletInfo.Combatant == null ? null : _bullet.bulletInfo.Combatant.roleProxy;
			AddVariable("role",role);
			// The new bullet spawns from this bullet's display position, with offsetX scaled by
			// this bullet's DirX, and it takes this bullet's bulletInfo and FloorY.
			AddMethod("CreateBullet",delegate(object[] paramArr){
				int bulletType = Mathf.RoundToInt((float)paramArr[0]); 
				float offsetX = paramArr.Length>1?(float)paramArr[1]:0;
				float offsetY = paramArr.Length>2?(float)paramArr[2]:0;
				ReuseBulletFactory factory = _channel.PostCommand(BattleFieldCommandConst.GET_BULLET_FACTORY) as ReuseBulletFactory;
				Vector3 pos = _bullet.DisplayObject.transform.position;
				pos.x +=  offsetX*_bullet.DirX;
				pos.y += offsetY;
				factory.CreateBullet(bulletType,pos,_bullet.bulletInfo.DirX,_bullet.bulletInfo,_bullet.bulletInfo.FloorY);
			}); 
			AddMethod("CreateBuffToTarget",delegate(object[] paramArr){
				RoleProxy target = GetVariable("target") as RoleProxy;
				if(target==null)
					return;

				int buffType = Mathf.RoundToInt((float)paramArr[0]);
				float duration = paramArr.Length>1?(float)paramArr[1]:0;
				// When omitted, duration defaults to 0, odds to 100 and the view effect to 0. The
				// key name is built from the buff type, so type 12 gives "buff_bullet_12", and
				// repeated calls with the same type share one key.
				int buffOdds = paramArr.Length>2?Mathf.RoundToInt((float)paramArr[2]):100; 
				int viewEffectid = paramArr.Length>3?Mathf.RoundToInt((float)paramArr[3]):0;
				string keyName = "buff_bullet_"+buffType;
				CreateBuffEffect creator = new CreateBuffEffect(_channel,target,target,buffType,duration,keyName,buffOdds,viewEffectid);
				creator.Execute().Destroy(true);
			}); 
			
			AddMethod("CreateBuffToOwner",delegate(object[] paramArr){
				if(role==null)
					return;
				int buffType = Mathf.RoundToInt((float)paramArr[0]);
				float duration = paramArr.Length>1?(float)paramArr[1]:0;
				int buffOdds = paramArr.Length>2?Mathf.RoundToInt((float)paramArr[2]):100; 
				int viewEffectid = paramArr.Length>3?Mathf.RoundToInt((float)paramArr[3]):0;
				string keyName = "buff_bullet_"+buffType;
				CreateBuffEffect creator = new CreateBuffEffect(_channel,role,role,buffType,duration,keyName,buffOdds,viewEffectid);
				 
				creator.Execute().Destroy(true);
			}); 

			AddMethod("Remove",delegate(object[] paramArr){
				_bullet.IsDead = true;
			}); 
			AddMethod("MoveUAndDLoop",delegate(object[] paramArr){
				float speedY = (float)paramArr[0]; 
				// When the up and down limits are omitted they are passed to InitMove as NaN.
				float upMaxDis = paramArr.Length>1?(float)paramArr[1]:float.NaN;
				float downMaxDis = paramArr.Length>2?(float)paramArr[2]:float.NaN;
				BulletMoveBahaviour b = _bullet.DisplayObject.AddComponent<BulletMoveBahaviour>();
				b.InitMove(_bullet,speedY,upMaxDis,downMaxDis);
				_bullet.SetExtraMoveBehaviour(b);
			});
			AddMethod("MoveToTarget",delegate(object[] paramArr){
				float offsetX = paramArr.Length>0?(float)paramArr[0]:0;
				float offsetY = paramArr.Length>1?(float)paramArr[1]:0;
				RoleProxy targetRole = GetVariable("target") as RoleProxy;
				if(targetRole==null)
					return;
				// The horizontal aim is clamped relative to the owning combatant, and the new aim
				// always lies in the owner's facing direction. With the owner at x=0 and dirX 1, a
				// target at x=1 gives targetX 2 and a target at x=10 gives targetX 4. When the z
				// gap exceeds maxMoveZ, targetZ is replaced by extraZ and the z change is folded
				// into targetY through BaseBullet.FixY.
				float maxOffsetX = 2;
				float maxOffsetOtherX = 4;
				float maxMoveZ = 1;
				float targetX = targetRole.px+offsetX;
				float targetY = targetRole.py+BaseBullet.FixY(offsetY);
				float targetZ = targetRole.combatant.GetPosition().z;
				Combatant b = _bullet.bulletInfo.Combatant;
				if(b!=null)
				{
					Vector3 pos = b.GetPosition();
					if(Mathf.Abs(targetX-pos.x)<maxOffsetX)
					{
						targetX = pos.x + b.dirX*maxOffsetX;
					}
					else if(Mathf.Abs(targetX-pos.x)>maxOffsetOtherX)
					{
						targetX = pos.x + b.dirX*maxOffsetOtherX;
					}
					if(Mathf.Abs(targetZ-pos.z)>maxMoveZ)
					{
						float extraZ = pos.z + maxMoveZ*(targetZ>pos.z?maxMoveZ:-maxMoveZ);
						targetY+=BaseBullet.FixY(extraZ-targetZ); 
						targetZ = extraZ;
					}
				}
				BulletMoveBahaviour b2 = _bullet.DisplayObject.AddComponent<MoveToTargetBehaviour>();
				b2.InitMove(_bullet,targetX,targetY,targetZ);
				_bullet.SetExtraMoveBehaviour(b2);
			});
			AddMethod("MoveToPos",delegate(object[] paramArr){
				// The three values go to InitMove in the same slots that MoveToTarget fills with
				// its computed x, y and z.
				float XOffset = (float)paramArr[0];
				float YOffset = (float)paramArr[1]; 
				float ZOffset = (float)paramArr[2]; 
				BulletMoveBahaviour b = _bullet.DisplayObject.AddComponent<MoveToTargetBehaviour>();
				b.InitMove(_bullet,XOffset,YOffset,ZOffset);
				_bullet.SetExtraMoveBehaviour(b);
			});
			
			AddMethod("ShowGroundSign",delegate(object[] paramArr){
				bool isShow = (bool)paramArr[0];
				_bullet.bulletInfo.ShowGroundSign = isShow;
			});
			
			AddMethod("DisPower",delegate(object[] paramArr){
				// The power range defaults to 0.5 and 1.5 when its arguments are omitted.
				float minPower = paramArr.Length>0?(float)paramArr[0]:0.5f;
				float maxPower = paramArr.Length>1?(float)paramArr[1]:1.5f;
				_bullet.ChangePowerByDistance = true;
				_bullet.MinPower = minPower;
				_bullet.MaxPower = maxPower;
			});
			
			AddMethod("HitBackEnemys",delegate(object[] paramArr){
				if(_role==null)
					return;
				float radius = (float)paramArr[0];
				float speedX = (float)paramArr[1];
				float speedY = (float)paramArr[2];
				// Integer arguments arrive as floats and are truncated through the (int) cast.
				// excludeType defaults to 1, and the other optional values default to 0.
				int excludeType = paramArr.Length>3?(int)(float)paramArr[3]:1;
				float accSpeedX = paramArr.Length>4?(float)paramArr[4]:0;
				float accSpeedY = paramArr.Length>5?(float)paramArr[5]:0; 
				float accTime = paramArr.Length>6?(float)paramArr[6]:0;
				int backDur = paramArr.Length>7?(int)(float)paramArr[7]:0;
				int viewEffectId = paramArr.Length>8?(int)(float)paramArr[8]:0;
				// The aura is centred on the bullet's transform position, and the view effect
				// there is mirrored by the owner's dirX. The effect is created only when its id is
				// above 0.
				Vector3 pos = _bullet.transform.position; 
				HitBackAura aura = new HitBackAura(_role,_role,pos,radius,speedX,speedY,excludeType,0,accSpeedX,accSpeedY,accTime,backDur);
				aura.Execute().Destroy(true);
				EffectManager manager = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
				if(viewEffectId>0)
					manager.CreateEff(viewEffectId,pos,Vector3.zero,new Vector3(_role.dirX,1,1));
			});
			
			AddMethod("Boom",delegate(object[] paramArr){ 
				BulletBehaviour.Boom(_bullet); 
			});
			
			if(role!=null)
			{
				// This registers the owner script's own RestoreLife delegate, so it acts in the
				// owner's context.
				AddMethod("RestoreLife",role.Script.GetMethod("RestoreLife"));
				AddMethod("RestoreTargetLife",delegate(object[] paramArr){
					RoleProxy target  = GetVariable("target") as RoleProxy;
					if(target==null)
						return;
					target.Script.ExcuteMethod("RestoreLife",paramArr);
				});
				AddMethod("Thump",delegate(object[] paramArr){
					RoleProxy target  = GetVariable("target") as RoleProxy;
					if(target==null)
						return;
					// Odds are out of 10000, and the default of 10000 is used when omitted. The
					// roll is an integer from 0 to 10000 inclusive, so odds of 2500 succeed on
					// 2500 of 10001 rolls. A bossLimit of 1 or more skips boss monsters.
					int odds = paramArr.Length>0?(int)(float)paramArr[0]:10000;
					float duration = paramArr.Length>1?(int)(float)paramArr[1]:0;
					float forcePercent = paramArr.Length>2?(float)paramArr[2]/100f:1;
					float bossLimit = paramArr.Length>3?(float)paramArr[3]:0;
					if(bossLimit>=1 && target.combatant.info.monsterData!=null && target.combatant.info.isBoss==1)
						return;
					int roll = UnityEngine.Random.Range(0,10001);
					
					if(roll<odds)
					{
						DamageEffect d = new DamageEffect(role,target,3,0,0,forcePercent);
						d.Execute().Destroy(true);
					}
				}); 
			}
		}

		public override object GetVariable(string name){
			object value = base.GetVariable(name);
			// The fallback goes through the bullet's current combatant at lookup time, not through
			// _role.
			if(value==null && _bullet.bulletInfo.Combatant!=null)
				value = _bullet.bulletInfo.Combatant.roleProxy.Script.GetVariable(name);
			return value;
		}

		public override DelegateWithParams GetMethod(string funcName){
			DelegateWithParams value = base.GetMethod(funcName);
			if(value==null && _role!=null && _role.Script!=null)
				value = _role.Script.GetMethod(funcName);
			return value;
		}

		public override void Destroy(){ 
			_bullet = null;
			_role = null;
			base.Destroy();
		}
	}
}
