namespace scene.sceneMissions
{
    /// <summary>
    /// Lose condition: an allied unit of the scene (a "friend" of the waves: camp 0, not summoned)
    /// dies.
    /// </summary>
    public class ProtectAlly : MissionCondition
    {
        public override void Init(SceneMission mission, CommandChannel channel, EnemyManager enemyManager, BattleFieldBusinessObject battleData)
        {
            base.Init(mission, channel, enemyManager, battleData);
            _enemyManager.OnEnemyDead += UnitDeadHandler;
        }

        private void UnitDeadHandler(CombatantInfo info)
        {
            if (_mission.IsOver)
            {
                return;
            }
            if (info.defaultCamp == 0 && !info.IsSummoned)
            {
                _mission.GameFailed();
            }
        }

        public override void Destroy()
        {
            _enemyManager.OnEnemyDead -= UnitDeadHandler;
            base.Destroy();
        }
    }
}
