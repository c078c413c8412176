/*
 * Runs a wave-based survival activity. InitEvent subscribes to enemy-death and new-wave events and
 * reads per-wave bonus time and level from battle data. StartMission shows the first wave banner,
 * and each new wave extends the countdown, raises the enemy level and shows the next banner. The
 * mission is won when all bosses are dead, or all enemies if there are no bosses, and also on
 * failure, because GameFailed calls GameWin.
 */
using RalriBex.ArmorGirl.Protocol;

namespace scene.sceneMissions
{
    class MissionActivitySurvival : SceneMission
    {
        private int _extraLevel;
        protected float _extraTime;

        public MissionActivitySurvival()
            : base()
        {
            
        }

        public override void InitEvent(EnemyManager enemyManager)
        {
            base.InitEvent(enemyManager);
            //Mission目标，即胜利条件（接收者，参数）

            enemyManager.OnEnemyDead += EnemyDeadhandler;
            enemyManager.OnNewPart += NewWaveHandler;

            _extraLevel= _battleData.extraSceneLevel;
            _extraTime = _battleData.extraTime;

            // Starting at 1 makes the first banner read "WAVE 1/N".
            _waveCompletedNum = 1;	// 第一波就是第1波
            _isPerfect = false;
        }

        public override void StartMission() 
        {
            base.StartMission();
            // Invoke finds ShowWaveText by name after 0.7 s, so renaming that method breaks the
            // banner without a compile error.
            Invoke("ShowWaveText",0.7f);
        }

        private void ShowWaveText()
        {
            _channel.PostCommand("ShowNextWaveMessage", "WAVE "+_waveCompletedNum+"/"+_battleData.WaveNum);
        }

        private void NewWaveHandler()
        {
            _waveCompletedNum ++;

            // The counter is at least 2 after the increment, so every new wave adds time: a 30 s
            // countdown with 10 s extra becomes 40 s.
            if(_waveCompletedNum > 0)
            {
                timeCondition.countDownTime += _extraTime;
            }
            Invoke("ShowWaveText",0.7f);
            // Levels stack per wave: starting at 5 with an extra level of 2, waves two and three
            // use 7 and 9.
            _enemyLevel += _extraLevel;
            UnityEngine.Debug.Log("怪物级别:"+_enemyLevel);
        }

		private void EnemyDeadhandler(CombatantInfo info)
		{
			if(_enemyManager.totalBossNum > 0) 
			{
				if(_enemyManager.deadBossNum >= _enemyManager.totalBossNum) 
				{
                    // Pushing the counter past WaveNum reports every wave as passed in the
                    // passMonsterWave event.
                    _waveCompletedNum = _battleData.WaveNum+1;
					_isPerfect = true;
				    Combatant combat = (Combatant)_channel.PostCommand(BattleFieldCommandConst.GET_ACTIVE_ROLE);
                    combat.roleProxy.roleEventManager.DispatchEvent("passMonsterWave",_waveCompletedNum);
					GameWin();
					_channel.PostCommand("setAllEnemyDie");
				}
			}
			else 
			{
				if(_enemyManager.deadEnemyNum >= _enemyManager.totalEnemyNum) {
					_waveCompletedNum = _battleData.WaveNum+1;
					_isPerfect = true;
                    Combatant combat = (Combatant)_channel.PostCommand(BattleFieldCommandConst.GET_ACTIVE_ROLE);
                    combat.roleProxy.roleEventManager.DispatchEvent("passMonsterWave",_waveCompletedNum);
					GameWin();
				}
			}
		}

        public override void GameFailed()
        {
            GameWin();
        }

        protected override void SetSystemGameSpeedToNormal()
        {
            _channel.PostCommand("pauseMonsterAI",true);

            _channel.PostCommand("slowSystemGameSpeedToNormal");
            _channel.PostCommand(BattleFieldCommandConst.SET_ACTIVE_ROLE_DO_ACTION, "idle");
            _channel.PostCommand("resumeGame");
            _channel.PostCommand("pauseMonsterAI",true);
            _channel.PostCommand(BattleFieldCommandConst.STOP_STATISTICS);
            _channel.PostCommand("playSceneSound","WinMusic");

            // The listener is added before the win chat is notified, so a chat end raised during
            // Notify still reaches chatEndHandler.
            _channel.AddDataListener("chatEndNotify",chatEndHandler);
            _channel.Notify("chat_play_notify", TaskChatEvent.win);
        }

        protected override void ShowMissionEndEffect() 
        {
            // With time left, the standard end effect plays; once the countdown has run out, a
            // fixed scene effect plays on the game camera and EffectMovieEndHandler runs when it
            // ends.
            if(timeCondition.countDownTime > 0)
            {
                base.ShowMissionEndEffect();
            }
            else
            {
                UnityEngine.Camera camera = (_channel.PostCommand("getGameCamera") as GameCamera).camera;
                EffectManager effectManager = (EffectManager) _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER);
                effectManager.CreateSceneEff(string.Empty, 700044, UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, UnityEngine.Vector3.one, camera, 0.0f, EffectMovieEndHandler, null);
            }
        }

        protected override void OnDestroy()
        {
            // Unsubscribing stops the enemy manager from calling back into a destroyed mission.
            enemyManager.OnEnemyDead -= EnemyDeadhandler;
			enemyManager.OnNewPart -= NewWaveHandler;
            base.OnDestroy();
        }
    }
}
