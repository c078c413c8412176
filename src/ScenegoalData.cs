using System;

/// <summary>
/// Plain serializable row of the scene goal table. A stage lists its goals' ids in
/// BattlesceneData.scenegoalRequest ("id;id"); at the battle's end each is judged by its type
/// against what the battle counted and sends in battle_balance, arg1 being the limit:
/// 1 fightTime (seconds) at most arg1, 2 comboCount (the longest combo) at least arg1,
/// 3 bedamage (damage taken) at most arg1. arg2 is not used by these types.
/// </summary>
[Serializable]
public class ScenegoalData
{
	public int id;
	public int type;
	public string arg1;
	public string arg2;
	public string descript;
}
