/*
 * Summon skill whose script method CreateEnemy spawns units near the caster, up to a limit taken
 * from the skill data. A die event from any spawned unit lowers the live count, so new units can
 * be created again once earlier ones die.
 */
using UnityEngine;
using Role;

/**
 * 召唤技能
 */
public class SummonSkill:Skill
{
	protected int currentUnitNum;
	protected int maxUnitNumber = 10;  //召唤上限
	
	public SummonSkill () {
	}
	
	public override void Cast(RoleProxy roleproxy, SkillInfo skillINfo)
	{
		base.Cast(roleproxy, skillINfo);
		
		gameObject.name = roleproxy.combatant.info.name + "_SummonSkill_" + skillINfo.localFileData.id;
		// A positive number in the data replaces the default limit of 10; zero or less keeps the
		// current limit.
		int num = int.Parse(skillINfo.localFileData.data);
		if(num > 0)
			maxUnitNumber = num;
	}

	protected override void InitScript()
	{
		base.InitScript();
		_roleProxy.Script.AddMethod("CreateEnemy",delegate (object[] paramArr)
		{
			// The check applies only while the limit is positive, and the count covers only units
			// that have not yet died.
			if(maxUnitNumber > 0 && currentUnitNum >= maxUnitNumber) return;
			
			int id = Mathf.RoundToInt((float)paramArr[0]);
			float offsetX = paramArr.Length > 1 ? (float)paramArr[1] : 0;
			float offsetY = paramArr.Length > 2 ? (float)paramArr[2] : 0;
			// The parameters are the unit id, optional x and y offsets from the caster, and a
			// direction that defaults to -1.
			int dirX = paramArr.Length > 3 ? Mathf.RoundToInt((float)paramArr[3]) : -1;
			
			Combatant combatant = _channel.PostCommand("createEnemyToBattleField", new object[]{id, _roleProxy.px+offsetX,_roleProxy.py+offsetY, dirX}) as Combatant;  // 创建角色
			currentUnitNum++;
			
			RoleProxy role = combatant.roleProxy;

			role.roleEventManager.AddListener(eventHandler);
		});
	}
	
	private void eventHandler(RoleEvent e)
	{
		if(e.Name == "die")
		{
			e.Role.roleEventManager.RemoveListener(eventHandler);
			currentUnitNum--;
		}
	}
	private void Update()
	{
	}
}
