namespace scene.sceneMissions
{
    /// <summary>
    /// Win condition: with bosses in the scene, killing every boss wins and the remaining enemies
    /// die with them; without bosses, killing every counted enemy wins.
    /// </summary>
    public class KillAllEnemyOrBoss : MissionCondition
    {
        public override void Init(SceneMission mission, CommandChannel channel, EnemyManager enemyManager, BattleFieldBusinessObject battleData)
        {
            base.Init(mission, channel, enemyManager, battleData);
            _enemyManager.OnEnemyDead += EnemyDeadHandler;
        }

        private void EnemyDeadHandler(CombatantInfo info)
        {
            if (_mission.IsOver)
            {
                return;
            }
            if (_enemyManager.totalBossNum > 0)
            {
                if (_enemyManager.deadBossNum >= _enemyManager.totalBossNum)
                {
                    _mission.GameWin();
                    _channel.PostCommand("setAllEnemyDie");
                }
            }
            else if (_enemyManager.deadEnemyNum >= _enemyManager.totalEnemyNum)
            {
                _mission.GameWin();
            }
        }

        public override void Destroy()
        {
            _enemyManager.OnEnemyDead -= EnemyDeadHandler;
            base.Destroy();
        }
    }
}
