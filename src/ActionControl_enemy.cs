/*
 * Fills the enemy's action table, mapping action keys to enemy-specific action objects and
 * creating the upper and lower part controls, and looks up outfit animation names by action and
 * track.
 */
using System.Collections.Generic;
public class ActionControl_enemy : ActionControl
{
    public ActionControl_enemy(RoleProxy roleProxy) : base(roleProxy)
	{
	}

    public override void Init()
	{
        actionHash["idle"] = new Action_idle_enemy();
		actionHash["move"] = new Action_move_enemy();
        actionHash["run"] = new Action_run_enemy();
		actionHash["skill"] = new Action_skill_enemy();
        actionHash["hit"] = new Action_hurt_enemy();
		actionHash["dead"] = new Action_dead_enemy();
		actionHash["start"] = new Action_start_enemy();
		actionPartControlUp = new ActionPartControl_up(roleProxy);
		actionPartControlDown = new ActionPartControl_enemy(roleProxy);
	}

    public override string GetAnimationName(string actionProxyName, int trackIndex = 0) {
		// Each outfit entry is cast to a dictionary keyed by the track index as a string, so track
		// 0 reads key "0"; an action name with no entry yields an empty string, while a missing
		// track key makes the dictionary indexer throw.
		if (roleProxy.combatant.info.outfitAnimationNames.ContainsKey(actionProxyName)) {
			Dictionary<string, object> tempAniHash = roleProxy.combatant.info.outfitAnimationNames[actionProxyName] as Dictionary<string, object>;
			string animationName = tempAniHash[trackIndex.ToString()] as string;
			return animationName;
		}
		return string.Empty;
	}
}
