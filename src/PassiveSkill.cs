/*
 * Base for reactive skills. It registers a CreateBuff method on the role's battle script and
 * leaves DoAttackAction empty, since these skills fire outside the attack flow.
 */
using BattleScript;
using EffectTypeEnum;
using UnityEngine;

/// <summary>
/// 扳机技能基类， 也就是人物攻击你之后，反击类的技能 的基类
/// </summary>
public class PassiveSkill : Skill
{
	public PassiveSkill()
	{
	}

	protected override void InitScript()
	{
		base.InitScript();
		BattleScript.Script script = _roleProxy.Script;
		
		script.AddMethod( "CreateBuff", delegate( object[] paramArr )
		{
			// Script arguments arrive as floats and are rounded. For example, [12.6] gives effect
			// 13 with buff id "buff_skill_13", value 0, priority 100 and insert type 0.
			int effectId = Mathf.RoundToInt( ( float )paramArr[ 0 ] );
			
			float value = paramArr.Length > 1 ? ( float )paramArr[ 1 ] : 0;
			
			int buffCoverPriority = paramArr.Length > 2 ? Mathf.RoundToInt( ( float )paramArr[ 2 ] ) : 100; //创建buff的优先级条件，满足为创建，不满足为桀制覆盖
			
			int insertType = paramArr.Length > 3 ? Mathf.RoundToInt( ( float )paramArr[ 3 ] ) : 0; //插入类型 1：直接覆盖 2叠加（战斗命令在上回合时间内执行）3插入（插入effect之后，尚未开始时间的执行CD减少0回合）
			string buffId = "buff_skill_" + effectId;
			
			CreateBuffEffect effect = new CreateBuffEffect(_channel, _roleProxy, _roleProxy, effectId, value, buffId, buffCoverPriority, insertType);
			
			effect.Execute();
			
			if(effect.createdBuff != null && effect.createdBuff.Effect != null)
			{
				// The created buff's effect takes its cooldown from the skill data.
				effect.createdBuff.Effect.cooldownTime = _skillInfo.localFileData.cooldown;
			}
			
			effect.Destroy(true);
		
		} );
	}
	
	/// <summary>
	/// 扳机技能只有在处理控制命令的时候， 才会有裁断技能攻击， 没有执行的攻击动作， 也就是不会走到这里来
	/// </summary>
	public override void DoAttackAction()
	{
		
	}
	
	/// <summary>
	/// 防御会调用这个接口, 但是不是对自己执行的.
	/// </summary>
	public override void DestroyThis()
	{
		// Removes only this component, not its GameObject.
		Destroy(this);
	}
}
