/*
 * Exposes a buff's caster and target to script code as the variables "role" and "target", and
 * registers script-callable methods that spawn a bullet at the target, tint the target, or remove
 * a buff from the target by key name. A variable this script lacks is looked up in the caster's
 * script. A method it lacks is looked up in the script of currentTarget, or of the buff's target
 * when currentTarget is null.
 */
using Assets.gameSystem.bullet;
using UnityEngine;
using Role;

namespace BattleScript
{
	public class BuffScript : GameScript {
		protected Buff _buff;
		protected RoleProxy _role;
		protected RoleProxy _target;
		public RoleProxy currentTarget;
		public BuffScript(CommandChannel channel, Buff buff): base(channel){
			_buff = buff;
			_role = _buff.Caster;
			_target = _buff.target; 
			//技能归属者
			AddVariable("role",_role);   
			AddVariable("target",_target);
			AddBasicMethods();
		}

		//清除当前buff记录的施放者
		public void ClearOwner(){ 
			RemoveVariable("role"); 
			RemoveVariable("target"); 
		}

		public override void AddBasicMethods(){
			base.AddBasicMethods();
			// The bullet spawns at the target's centre, and offsetX is multiplied by the target's
			// dirX so a positive offset points the way the target faces: an offset of 1.5 with
			// dirX -1 moves the spawn 1.5 to the left.
			AddMethod("CreateBullet",delegate(object[] paramArr){
				int bulletType = Mathf.RoundToInt((float)paramArr[0]); 
				float offsetX = paramArr.Length>1?(float)paramArr[1]:0;
				float offsetY = paramArr.Length>2?(float)paramArr[2]:0;
				ReuseBulletFactory factory = _channel.PostCommand(BattleFieldCommandConst.GET_BULLET_FACTORY) as ReuseBulletFactory;
				Vector3 pos = _target.combatant.GetCenterPosition();
				pos.x +=  offsetX*_target.dirX;
				pos.y += offsetY;
				factory.CreateBullet(bulletType,pos,_target.dirX,_role.combatant,-1000000);
			});  
			AddMethod("SetColor",delegate(object[] paramArr){
				float r = (float)paramArr[0];
				float g = (float)paramArr[1];
				float b = (float)paramArr[2];
				object key = paramArr[3];
				// Only r, g and b are replaced, so alpha comes from the caster's current colour;
				// the result is added to the target under the given key.
				Color color = _role.combatant.displayBehaviour.CurrentColor;
				color.r = r;
				color.g = g;
				color.b = b;
				_target.combatant.displayBehaviour.AddColor(key,color);
			}); 
			AddMethod("RemoveThisBuff",delegate(object[] paramArr){
				string keyName = (string)paramArr[0];
				Buff buff = _target.buffManager.GetBuffByKeyName(keyName); 
				if(buff!=null)
					buff.RemoveAndDestroy();				
			}); 
		}

		public override object GetVariable(string name){
			object value = base.GetVariable(name);
			if(value==null)
				value = _role.Script.GetVariable(name);
			return value;
		}

		public override DelegateWithParams GetMethod(string funcName){
			RoleProxy role = currentTarget!=null?currentTarget:_target;
			DelegateWithParams value = base.GetMethod(funcName);
			if(value==null && _role!=null && _role.Script!=null)
				value = role.Script.GetMethod(funcName);
			return value;
		}

		public override void Destroy(){
			_buff = null;
			_role = null;
			_target = null;
			base.Destroy();
		}
	}
}
