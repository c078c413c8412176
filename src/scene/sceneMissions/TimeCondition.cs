namespace scene.sceneMissions
{
    /// <summary>
    /// The scene's time limit: counts countDownTime down while the mission runs; at zero the
    /// battle is won or lost as the scene's winOnTimeOut says. A limit of 0 or less never runs out.
    /// </summary>
    public class TimeCondition : MissionCondition
    {
        public float countDownTime;
        private bool _enabled;
        private int _shownSeconds = -1;

        public override void Init(SceneMission mission, CommandChannel channel, EnemyManager enemyManager, BattleFieldBusinessObject battleData)
        {
            base.Init(mission, channel, enemyManager, battleData);
            _enabled = battleData.timeLimit > 0;
            countDownTime = _enabled ? battleData.timeLimit : 0f;
        }

        public override void Start()
        {
            if (_enabled)
            {
                ShowTime();
            }
        }

        public override void Update(float deltaTime)
        {
            if (!_enabled)
            {
                return;
            }
            countDownTime -= deltaTime;
            if (countDownTime <= 0)
            {
                countDownTime = 0;
                _enabled = false;
                ShowTime();
                if (_battleData.winOnTimeOut)
                {
                    _mission.GameWin();
                }
                else
                {
                    _mission.GameFailed();
                }
                return;
            }
            ShowTime();
        }

        /// <summary>
        /// Shows the remaining time as m:ss in the HUD's count-down bar when the whole seconds change.
        /// </summary>
        private void ShowTime()
        {
            int seconds = UnityEngine.Mathf.CeilToInt(countDownTime);
            if (seconds == _shownSeconds)
            {
                return;
            }
            _shownSeconds = seconds;
            _channel.PostCommand(BattleUICommandConst.SHOW_COUNT_DOWN, (seconds / 60) + ":" + (seconds % 60).ToString("00"));
        }
    }
}
