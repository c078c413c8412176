/*
 * A survival mission that adds no win condition or handlers of its own; setup and teardown defer
 * entirely to the base mission.
 */
using RalriBex.ArmorGirl.Protocol;

namespace scene.sceneMissions
{
    class MissionSurvival : SceneMission
    {
        public MissionSurvival()
            : base()
        {
            
        }

        public override void InitEvent(EnemyManager enemyManager)
        {
            base.InitEvent(enemyManager);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
