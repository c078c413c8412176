/// <summary>
/// An enemy's death: the "dead" animation as for the player, but when it ends on a role that
/// is still dead the enemy fades out (Disappear) instead of posting the player's onPlayerDead.
/// </summary>
public class Action_dead_enemy : Action_dead
{
	protected override void onComplete(Spine.AnimationState spineState, int trackIndex, int loopCount)
	{
		spineState.Complete -= onComplete;
		if (roleProxy != null && roleProxy.isDead)
		{
			state = STATE_DISAPPEAR;
			roleProxy.Disappear();
		}
	}
}
