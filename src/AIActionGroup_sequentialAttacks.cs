/*
 * Builds a looping AI action group from one non-looping move-and-attack subgroup per entry that
 * ai.GetAttackDisList returns for aiInfo. Start adds these subgroups only while groupList is
 * empty, then calls the base Start. End calls the base End and then Start, so the sequence begins
 * again each time it finishes.
 */
using System.Collections.Generic;

public class AIActionGroupListSequenceType
{
	public static string SEQUENCE = "sequence";
	public static string RANDOM = "random";
}

public class AIActionGroup_sequentialAttacks : AIActionGroupList
{
	public AIActionGroup_sequentialAttacks(AIControl ai, AIInfo aiInfo, string sequenceType = "sequence") : base(ai, aiInfo, sequenceType)
	{
		loop = true;
	}

	public override void Start()
	{
		DoAction();
		base.Start();
	}

	private void DoAction()
	{
		if (groupList.Count > 0)
		{
			//已经执行了动作组，不必重复添加动作组
			return;
		}
		List<DataItem_AIActionDis> list = ai.GetAttackDisList(aiInfo);
		for (int i = 0; i < list.Count; i++)
		{
			DataItem_AIActionDis actionDisItem = list[i];
			AIActionGroup_moveAndAttack actionGroup = new AIActionGroup_moveAndAttack(ai, aiInfo, actionDisItem);
			actionGroup.loop = false;
			AddActionGroup(actionGroup);
		}
	}

	public override void End()
	{
		base.End();
		// Restarting here relies on DoAction's empty-list check to avoid adding a second copy of
		// the subgroups.
		Start();
	}

	public override void Destroy()
	{
		base.Destroy();
	}
}
