/*
 * A random-level mission that picks a random scene index and takes its level from the stored scene
 * record instead of defaults. Init runs the base setup, reseeds Unity's generator, then looks up
 * the record by the drop object's scene id and copies its stage into the battle data and the enemy
 * level.
 */
using System;
using RalriBex.ArmorGirl.Protocol;

namespace scene.sceneMissions
{
    /** 随机关机任务,由于随机关卡是特殊的地图,所以这里不能按默认的处理方式 */
    class MissionRandomScene : MissionKillEnemy
    {
        private int _sceneLevel =1;
        public MissionRandomScene()
            : base()
        {
            
        }

        public override void Init(CommandChannel channel)
        {
            base.Init(channel);
            UnityEngine.Random.seed = DateTime.Now.Millisecond;
			// Integer Range excludes the upper bound, so SceneNum 3 yields index 0, 1 or 2.
			_battleData.SceneIndex = UnityEngine.Random.Range(0,_battleData.SceneNum);
			UnityEngine.Debug.Log("本次随机关卡索引:" + _battleData.SceneIndex);

            // 随机地图关卡等级应该从数据服务中获取
            SceneDropBusinessObject sceneDropBO = (SceneDropBusinessObject)(channel.PostCommand("getBusiness","sceneDrop"));
            SceneBusinessObject sceneBO = _channel.PostCommand("getBusiness","scene") as SceneBusinessObject;
            ProtoUserScene sceneData = sceneBO.GetSceneById(sceneDropBO.sceneID);
			if(sceneData == null) 
			{
				UnityEngine.Debug.LogError("没有找到ProtoUserScene:"+sceneDropBO.sceneID);
				// Returning here keeps _sceneLevel at 1 and leaves the battle and enemy levels
				// unchanged.
				return;
			}
			// A dead scene only logs an error; setup continues.
			if(sceneData.isDead == 1) 
			{
				UnityEngine.Debug.LogError("随机关卡已经死亡,需要复活!");
			}
         
			_sceneLevel =sceneData.stage;
            _battleData.sceneLevel = _sceneLevel;
            _enemyLevel = _sceneLevel;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
