namespace scene.sceneMissions
{
    /// <summary>
    /// Win condition: the active role reaches the scene's reach distance (SceneEditorData.ReachDis,
    /// from the scene config; 0 means the scene has none).
    /// </summary>
    public class ReachTargetPosition : MissionCondition
    {
        public override void Init(SceneMission mission, CommandChannel channel, EnemyManager enemyManager, BattleFieldBusinessObject battleData)
        {
            base.Init(mission, channel, enemyManager, battleData);
            _enemyManager.OnRoleMove += RoleMoveHandler;
        }

        private void RoleMoveHandler(float roleX)
        {
            if (!_mission.IsRunning || _mission.IsOver || SceneEditorData.ReachDis == 0)
            {
                return;
            }
            if (roleX >= SceneEditorData.ReachDis)
            {
                _mission.GameWin();
            }
        }

        public override void Destroy()
        {
            _enemyManager.OnRoleMove -= RoleMoveHandler;
            base.Destroy();
        }
    }
}
