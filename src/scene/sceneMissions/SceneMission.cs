using System.Collections.Generic;
using UnityEngine;

namespace scene.sceneMissions
{
    /// <summary>
    /// Base of the scene missions: holds the mission conditions that decide the end of a battle,
    /// the enemy level and the win and lose flow. Added to a GameObject by AddMission, which picks
    /// the mission by the scene's type.
    /// </summary>
    public class SceneMission : MonoBehaviour
    {
        /// <summary>Battle type of the random scenes (ActivityMono.GetSceneLevel reads type 202 the same way).</summary>
        public const int SCENE_TYPE_RANDOM = 202;
        /// <summary>Battle types (the Battlescene row's type) of the other missions: stage missions
        /// 10x, activity missions 20x like the random scene; any other type kills all enemies.</summary>
        public const int SCENE_TYPE_SURVIVAL = 101;
        public const int SCENE_TYPE_REACH = 102;
        public const int SCENE_TYPE_DEFENSE = 201;
        public const int SCENE_TYPE_ACTIVITY_SURVIVAL = 203;
        public const int SCENE_TYPE_ACTIVITY_DOUBLE_DRAGON = 204;

        protected CommandChannel _channel;
        protected BattleFieldBusinessObject _battleData;
        protected EnemyManager _enemyManager;
        protected int _enemyLevel;
        protected int _waveCompletedNum;
        protected bool _isPerfect = true;
        protected TimeCondition timeCondition;

        private List<MissionCondition> _conditions = new List<MissionCondition>();
        private bool _isOver = false;
        private bool _isRunning = false;

        /// <summary>
        /// Adds the mission for a battle type to owner.
        /// </summary>
        public static SceneMission AddMission(GameObject owner, int sceneType)
        {
            switch (sceneType)
            {
                case SCENE_TYPE_RANDOM:
                    return owner.AddComponent<MissionRandomScene>();
                case SCENE_TYPE_SURVIVAL:
                    return owner.AddComponent<MissionSurvival>();
                case SCENE_TYPE_REACH:
                    return owner.AddComponent<MIssionReach>();
                case SCENE_TYPE_DEFENSE:
                    return owner.AddComponent<MissionDefense>();
                case SCENE_TYPE_ACTIVITY_SURVIVAL:
                    return owner.AddComponent<MissionActivitySurvival>();
                case SCENE_TYPE_ACTIVITY_DOUBLE_DRAGON:
                    return owner.AddComponent<MissionActivityDoubleDragon>();
                default:
                    return owner.AddComponent<MissionKillEnemy>();
            }
        }

        public int enemyLevel
        {
            get { return _enemyLevel; }
        }

        public EnemyManager enemyManager
        {
            get { return _enemyManager; }
        }

        /// <summary>True once the battle is won or lost; EnemyManager stops spawning then.</summary>
        public bool IsOver
        {
            get { return _isOver; }
        }

        /// <summary>Set by EnemyManager.SetIsStart; the conditions are checked only while it is true.</summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            set { _isRunning = value; }
        }

        /// <summary>
        /// Enemies start at the scene's level.
        /// </summary>
        public virtual void Init(CommandChannel channel)
        {
            _channel = channel;
            _battleData = (BattleFieldBusinessObject)_channel.PostCommand("getBusiness", "battleField");
            _enemyLevel = _battleData.sceneLevel;
        }

        /// <summary>
        /// Called by EnemyManager once the enemy totals are known. Every mission has the time
        /// condition; it counts only when the scene has a time limit.
        /// </summary>
        public virtual void InitEvent(EnemyManager enemyManager)
        {
            _enemyManager = enemyManager;
            timeCondition = AddMissionCondition<TimeCondition>();
        }

        /// <summary>
        /// Creates a condition of type T for this mission and keeps it until the mission ends.
        /// </summary>
        protected T AddMissionCondition<T>() where T : MissionCondition, new()
        {
            T condition = new T();
            condition.Init(this, _channel, _enemyManager, _battleData);
            _conditions.Add(condition);
            return condition;
        }

        public virtual void StartMission()
        {
            for (int i = 0; i < _conditions.Count; i++)
            {
                _conditions[i].Start();
            }
        }

        void Update()
        {
            if (!_isRunning || _isOver)
            {
                return;
            }
            if ((bool)_channel.PostCommand(BattleFieldCommandConst.GET_IS_PAUSED))
            {
                return;
            }
            // A condition may end the mission, after which the others are not checked.
            for (int i = 0; i < _conditions.Count && !_isOver; i++)
            {
                _conditions[i].Update(Time.deltaTime);
            }
        }

        /// <summary>
        /// Ends the battle as won: all units become invincible, control is taken away and the game
        /// slows while the mission end effect plays; the flow goes on in EffectMovieEndHandler.
        /// </summary>
        public void GameWin()
        {
            if (_isOver)
            {
                return;
            }
            EndMission(true);
            _channel.PostCommand(BattleFieldCommandConst.SET_ALL_UNIT_INVINCIBLE);
            _channel.PostCommand("setRoleControlable", false);
            _channel.PostCommand("slowSystemGameSpeed");
            ShowMissionEndEffect();
        }

        /// <summary>
        /// Ends the battle as lost and asks for the result at once; there is no win pose.
        /// </summary>
        public virtual void GameFailed()
        {
            if (_isOver)
            {
                return;
            }
            EndMission(false);
            _channel.PostCommand(BattleFieldCommandConst.STOP_STATISTICS);
            _channel.PostCommand("ShowResult");
        }

        /// <summary>
        /// Stops the mission and writes the outcome and the waves passed into sceneDrop for the
        /// result screen. _waveCompletedNum is the wave being fought, so one less have been passed.
        /// </summary>
        private void EndMission(bool isWin)
        {
            _isOver = true;
            _isRunning = false;
            SceneDropBusinessObject sceneDrop = _channel.PostCommand("getBusiness", "sceneDrop") as SceneDropBusinessObject;
            sceneDrop.battleResult = isWin;
            sceneDrop.WaveNum = Mathf.Max(0, _waveCompletedNum - 1);
            sceneDrop.TimeRemain = timeCondition != null ? timeCondition.countDownTime : 0f;
        }

        /// <summary>
        /// Shows "COMPLETED" on the battle HUD; its end continues the win flow.
        /// </summary>
        protected virtual void ShowMissionEndEffect()
        {
            System.Action onEnd = delegate { EffectMovieEndHandler(null); };
            _channel.PostCommand(BattleUICommandConst.SHOW_WAVE_COMPLETED, onEnd);
        }

        protected void EffectMovieEndHandler(EffectController effect)
        {
            SetSystemGameSpeedToNormal();
        }

        /// <summary>
        /// Back to normal speed, the role stands still, statistics stop and the win music and the
        /// win dialogue play; chatEndHandler goes on when the dialogue ends.
        /// </summary>
        protected virtual void SetSystemGameSpeedToNormal()
        {
            _channel.PostCommand("slowSystemGameSpeedToNormal");
            _channel.PostCommand(BattleFieldCommandConst.SET_ACTIVE_ROLE_DO_ACTION, "idle");
            _channel.PostCommand(BattleFieldCommandConst.STOP_STATISTICS);
            _channel.PostCommand("playSceneSound", "WinMusic");

            _channel.AddDataListener("chatEndNotify", chatEndHandler);
            _channel.Notify("chat_play_notify", TaskChatEvent.win);
        }

        /// <summary>
        /// Runs once: the active role plays its win action, whose end posts "ShowResult"
        /// (Action_win).
        /// </summary>
        protected object chatEndHandler(params object[] values)
        {
            _channel.RemoveDataListener("chatEndNotify", chatEndHandler);
            _channel.PostCommand(BattleFieldCommandConst.SET_ACTIVE_ROLE_DO_ACTION, "win");
            return null;
        }

        protected virtual void OnDestroy()
        {
            CancelInvoke();
            if (_channel != null)
            {
                _channel.RemoveDataListener("chatEndNotify", chatEndHandler);
            }
            for (int i = 0; i < _conditions.Count; i++)
            {
                _conditions[i].Destroy();
            }
            _conditions.Clear();
            timeCondition = null;
            _enemyManager = null;
        }
    }
}
