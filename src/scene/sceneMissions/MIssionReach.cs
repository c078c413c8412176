/*
 * Sets up a scene mission whose only win condition is reaching a target position, added after the
 * base mission's event setup.
 */
namespace scene.sceneMissions
{
    public class MIssionReach : SceneMission
    {
        private int                         _extraLevel = 0;
        protected float                     _extraTime = 0f;

        public MIssionReach()
        {
        }

        public override void InitEvent(EnemyManager enemyManager)
        {
            base.InitEvent(enemyManager);
            AddMissionCondition<ReachTargetPosition>();
        }
    }
}
