namespace scene.sceneMissions
{
    /// <summary>
    /// One rule of a scene mission, made by SceneMission.AddMissionCondition: it watches the
    /// battle and ends the mission through GameWin or GameFailed.
    /// </summary>
    public class MissionCondition
    {
        protected SceneMission _mission;
        protected CommandChannel _channel;
        protected EnemyManager _enemyManager;
        protected BattleFieldBusinessObject _battleData;

        public virtual void Init(SceneMission mission, CommandChannel channel, EnemyManager enemyManager, BattleFieldBusinessObject battleData)
        {
            _mission = mission;
            _channel = channel;
            _enemyManager = enemyManager;
            _battleData = battleData;
        }

        /// <summary>Called when the mission starts.</summary>
        public virtual void Start()
        {
        }

        /// <summary>Called each frame while the mission runs and the game is not paused.</summary>
        public virtual void Update(float deltaTime)
        {
        }

        public virtual void Destroy()
        {
            _mission = null;
            _channel = null;
            _enemyManager = null;
            _battleData = null;
        }
    }
}
