/*
 * Creates, tracks and recycles battle effects, with one EffectPool per effect id. CreateEff and
 * CreateSceneEff look up effect data, fire any screen shake, knock-back, screen flash and sound it
 * describes, and then take a controller from the pool and Reset it. Every controller handed out is
 * kept in the active list until DisposeEffectController returns it to its pool. UpdateEffects must
 * be called each frame to clear the duplicate-creation record used by repeatTest.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using Assets.gameSystem.bullet;
using Object = UnityEngine.Object;
using System.Globalization;

public class EffectManager : MonoBehaviour
{
    public SoundManager soundManager;
    public const string EffPrefix = "eff";

    protected CommandChannel _channel;

    /// <summary>
    /// Pools keyed by effect id, created lazily by GetEffectInstance and disposed in OnDestroy.
    /// </summary>
    private Dictionary<int, EffectPool> _poolDict = new Dictionary<int, EffectPool>();

    /// <summary>
    /// Controllers currently handed out, which effectNumber counts and DisposeAllEffects walks.
    /// </summary>
    private List<EffectController> _effList = new List<EffectController>();

    protected EffectCreateRecorder effectRecorder = new EffectCreateRecorder();

 
	
    public EffectManager()
    {
       
    }

    public EffectManager GetEffectManager(CommandChannel channel)
    {
        return channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
    }

    public static GameObject GetEffectContainer(CommandChannel channel)
    {
        return channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_CONTAINER) as GameObject;
    }


    public Combatant Combatant
    {
        set;get;
    }

    public void Init(CommandChannel channel)
    {
        _channel = channel;
    }

   

    /// <summary>
    /// The first request for an id builds its pool, which loads the prefabs. Every returned
    /// controller is recorded as active.
    /// </summary>
    public EffectController GetEffectInstance(int id)
    {
        EffectPool _pool = null;
        EffectController controller = null;
        if (!_poolDict.Keys.Contains(id))
        {
            _pool = new EffectPool(id, _channel);
            _poolDict.Add(id, _pool);
        }
        else
        {
            _pool = _poolDict[id];
        }
        controller = _pool.GetObject();
        _effList.Add(controller);
        return controller;
    }

    /**
	 * @param
	 * id 特效资源标识，主键
	 * pos 特效放置坐标
	 * rotation 特效旋转
	 * scale 特效缩放
	 * sortingData 
	 *  - int 为sortingOrder值
	 *  - Combatant,使用Combatant的sortingOrder
	 * lifeTime
	 * repeatTest 在一帧内是否允许创建相同的位置和内容的特效
	 */
    public EffectController CreateEff(int id, Vector3 pos, Vector3 rotation, Vector3 scale, object sortingData = null, float lifeTime = 1, bool repeatTest = false, bool slowEnabled = true)
    {
        GameObject parent = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_CONTAINER) as GameObject;
        if (parent == null)
        {
            return null;
        }


        EffectController resultEffCon = null;

        int soundId;
        int sortingOrder = 0;
        if (sortingData is int)
        {
            sortingOrder = (int)sortingData;
        }

        Combatant behitCom = sortingData as Combatant;
        if (behitCom != null)
        {
            sortingOrder = behitCom.info.sortingOrder;
        }

        if (id > 0)
        {
            // Rejects a second effect with the same id at exactly the same position until the
            // recorder is next cleared by UpdateEffects.
            if (repeatTest)
            {
                if (effectRecorder.Check(id, pos))
                {
                    return null;
                }
            }

            
            EffectData effData = _channel.PostCommand("getSystemData", (int)DATA_TYPE.DATA_TYPE_EFFECT, id) as EffectData;
            if (effData == null)
            {
                UnityEngine.Debug.LogError("没有找到特效数据! ID:" + id);
                return null;
            }

            soundId = effData.soundID;

            string[] soundArray = null;
            string screenShake  = effData.screenShake;
            if (screenShake != null && screenShake != String.Empty)
            {
                // The format is "level|times|direction", where times defaults to 4 and direction
                // defaults to 2. For example, "0.3" shakes at level 0.3, 4 times, in direction 2.
                soundArray = screenShake.Split('|');
                ScreenShakeData screenShakeData = new ScreenShakeData();
                    screenShakeData.Level = float.Parse(soundArray[0], CultureInfo.InvariantCulture);
                    screenShakeData.times = soundArray.Length > 1 ? int.Parse(soundArray[1]) : 4;
                    screenShakeData.Direction = soundArray.Length > 2 ? int.Parse(soundArray[2]) : 2;
                    screenShakeData.frequency = 20f;

                _channel.PostCommand("screenShake", screenShakeData);
            }


            string hitMove = effData.hitMove;
            if (hitMove != null && hitMove != string.Empty && behitCom != null)
            {
                RoleProxy roleProxy = behitCom.roleProxy;
                soundArray = hitMove.Split('|');
                // Knock-back is the first field times the role's dirX, times -1, times its
                // hitBackRate. For example, "0.5|0.2" with dirX 1 and a rate of 2 gives a move of
                // -1.0, with 0.2 as the second argument.
                roleProxy.moveControl.MoveHurt(float.Parse(soundArray[0], CultureInfo.InvariantCulture) * roleProxy.dirX * -1 * roleProxy.hitBackRate, float.Parse(soundArray[1], CultureInfo.InvariantCulture));
            }


            string screenFlash = effData.screenFlash;
            if (screenFlash != null && screenFlash != string.Empty)
            {
                // Requires five fields: r, g, b, a value v and a time.
                soundArray = screenFlash.Split('|');
                Color color = new Color();
                color.r = Convert.ToSingle(soundArray[0], CultureInfo.InvariantCulture);
                color.g = Convert.ToSingle(soundArray[1], CultureInfo.InvariantCulture);
                color.b = Convert.ToSingle(soundArray[2], CultureInfo.InvariantCulture);
                float v = Convert.ToSingle(soundArray[3], CultureInfo.InvariantCulture);
                float time = Convert.ToSingle(soundArray[4], CultureInfo.InvariantCulture);
                _channel.PostCommand("screenFlash", color, v, time);
            }
            


            // Shake, knock-back and flash have already fired at this point, so data without any
            // prefab path still produces those effects but returns no controller.
            if ((effData.path == null || effData.path == string.Empty)
                &&(effData.pathBack==null||effData.pathBack==string.Empty))
            {
                return null;
            }


            resultEffCon = this.GetEffectInstance(id);

            if (EffectDataExtend.FollowCombatant(effData)&&behitCom!=null)
            {
                resultEffCon.FollowCombatant = behitCom;
                
                // Divides by the target's x scale. For example, a scale of 1 on a target with
                // localScale.x 2 becomes 0.5.
                scale = scale / behitCom.GetDisplay().transform.localScale.x;
            }
            else
            {
                // A followed effect takes its sorting order from the combatant in Update, so
                // startSortingOrder is only used otherwise.
                resultEffCon.startSortingOrder = sortingOrder;
            }

            resultEffCon.Reset(pos, scale, rotation, EffPrefix + id, lifeTime, slowEnabled);

            _channel.PostCommand("playSound", soundId, resultEffCon.DisplayObject);

            return resultEffCon;
        }
        return null;
    }


    /// <summary>
    /// Reads the data directly from FileDataManagerLagacy instead of through the channel. It always
    /// disables slowing and skips shake, knock-back and flash. Callbacks are attached after Reset,
    /// because Reset does not clear them.
    /// </summary>
    public EffectController CreateSceneEff(string soundType, int id, Vector3 pos, Vector3 rotation, Vector3 scale, Camera followCam = null, float lifeTime = 1, Action<EffectController> onComplete = null, Action<EffectController> onEvent = null ) {
        EffectController resultEffCon = null;
		
		if (id > 0)
        {

            int soundId;

            EffectData effData = FileDataManagerLagacy.GetInstance().GetSystemData(DATA_TYPE.DATA_TYPE_EFFECT, id) as EffectData;
            if (effData == null)
            {
                UnityEngine.Debug.LogError("没有找到特效数据! ID:" + id);
                return null;
            }

            soundId = effData.soundID;
            
			resultEffCon = this.GetEffectInstance(id);
            if (followCam != null)
            {
               resultEffCon.FollowCamera = followCam;
            }


            resultEffCon.Reset(pos, scale, rotation, EffPrefix+id, lifeTime, false);

            resultEffCon.FollowCamera = followCam;
            resultEffCon.OnComplete = onComplete;
            resultEffCon.OnEvent = onEvent;
            _channel.PostCommand("playSound", soundId, resultEffCon.DisplayObject);
            
			return resultEffCon;
        }
		return null;
    }

    /// <summary>
    /// The controller must come from this manager, since its EffectId is used to index the pool
    /// dictionary.
    /// </summary>
    public void DisposeEffectController(EffectController effectController)
    {
        _effList.Remove(effectController);
        effectController.SetEnabled(false);
        _poolDict[effectController.EffectId].RetrieveObject(effectController);
    }
	
    public int effectNumber
    {
        get
        {
            return _effList.Count;
        }
    }

	/// <summary>
	/// Clearing the recorder here limits repeatTest to creations between two calls.
	/// </summary>
	public void UpdateEffects(float gameSpeed)
    {
        effectRecorder.Update();
    }

    public void DisposeAllEffects()
    {
        EffectController effect;
        int sum = _effList.Count;
        // Always takes index 0, because each Dispose call passes through DisposeEffectController,
        // which removes that entry from the list.
        for (int i = 0; i < sum; i++)
        {
            effect = _effList[0];          
            effect.Dispose();
        }
        _effList.Clear();

        effectRecorder.Clear();
    }

    void OnDestroy()
    {
        _effList.Clear();
        _effList = null;

        effectRecorder.Destroy();
        effectRecorder = null;

        foreach (EffectPool pool in _poolDict.Values)
        {
            pool.Dispose();
        }
        _poolDict.Clear();
        _poolDict = null;
    }
}
