/*
 * A kill mission that registers one win condition, killing all enemies or the boss, after the
 * inherited event setup; subclasses get this condition through base.InitEvent.
 */
namespace scene.sceneMissions
{
    class MissionKillEnemy : SceneMission
    {
        public MissionKillEnemy()
            : base()
        {
            
        }

        public override void InitEvent(EnemyManager enemyManager)
        {
            base.InitEvent(enemyManager);
            //Mission目标,即胜利条件 (接收者, 参数)
            AddMissionCondition<KillAllEnemyOrBoss>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
