namespace scene.sceneMissions
{
    /// <summary>
    /// Shows "PART n/total" on the battle HUD when the mission starts and at each new part of the
    /// scene; it never ends the mission.
    /// </summary>
    public class ShowPartNumber : MissionCondition
    {
        private int _partNum = 1;

        public override void Init(SceneMission mission, CommandChannel channel, EnemyManager enemyManager, BattleFieldBusinessObject battleData)
        {
            base.Init(mission, channel, enemyManager, battleData);
            _enemyManager.OnNewPart += NewPartHandler;
        }

        public override void Start()
        {
            ShowPartText();
        }

        private void NewPartHandler()
        {
            _partNum++;
            ShowPartText();
        }

        private void ShowPartText()
        {
            _channel.PostCommand(BattleUICommandConst.SHOW_NEXT_WAVE_MESSAGE, "PART " + _partNum + "/" + _enemyManager.totalPartNum);
        }

        public override void Destroy()
        {
            _enemyManager.OnNewPart -= NewPartHandler;
            base.Destroy();
        }
    }
}
