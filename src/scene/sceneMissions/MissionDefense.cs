/*
 * Sets up a defense mission by registering three conditions after the base event setup: kill all
 * enemies or the boss, protect an ally, and show the part number.
 */
namespace scene.sceneMissions
{
    class MissionDefense : SceneMission
    {
        public MissionDefense()
            : base()
        {
            
        }

        public override void InitEvent(EnemyManager enemyManager)
        {
            base.InitEvent(enemyManager);
            AddMissionCondition<KillAllEnemyOrBoss>();
            AddMissionCondition<ProtectAlly>();
            AddMissionCondition<ShowPartNumber>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
