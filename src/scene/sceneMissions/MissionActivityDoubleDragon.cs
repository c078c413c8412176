/*
 * A kill-enemy mission variant that adds nothing of its own, so setup and teardown fall through to
 * the inherited kill-all-enemies-or-boss behavior.
 */
namespace scene.sceneMissions
{
    class MissionActivityDoubleDragon : MissionKillEnemy
    {
        public MissionActivityDoubleDragon()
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
