/*
 * Supports effect creation with two helpers. EffectCreateRecorder remembers the (id, position)
 * pairs created since it was last cleared, so the manager can skip duplicate effects within that
 * window. EffectPool builds EffectControllers for one effect id from prefabs loaded in its
 * constructor, and destroys their GameObjects when the base pool discards them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using Object = UnityEngine.Object;


public class EffectCreateRecorder
{
    protected HashSet<EffectCreatData> _hashSet = new HashSet<EffectCreatData>();

    public EffectCreateRecorder()
    {   
    }

    /// <summary>
    /// Does a linear scan using exact Vector3 equality. It returns true for a repeat; otherwise it
    /// records the pair and returns false.
    /// </summary>
    public bool Check(int id,Vector3 pos)
    {
        
        foreach (var effectCreatData in _hashSet)
        {
            if (effectCreatData.IsEqualTo(id,pos))
            {
                return true;
            }
        }
        
        _hashSet.Add(new EffectCreatData(id,pos));
        return false;
    }

    public void Update()
    {
        _hashSet.Clear();
    }

    public void Clear()
    {
        _hashSet.Clear();
    }

    public void Destroy()
    {
        _hashSet = null;
    }

    /// <summary>
    /// A reference type with default equality, so the HashSet does not merge equal pairs; the scan
    /// in Check does that job.
    /// </summary>
    protected class EffectCreatData
    {
        public int id;
        public Vector3 pos=Vector3.zero;

        public EffectCreatData(int id, Vector3 pos)
        {
            this.id = id;
            this.pos = pos;
        }

        public bool IsEqualTo(int id, Vector3 pos)
        {
            if(this.id!=id)return false;
            if(!this.pos.Equals(pos))return false;
            return true;
        }
    }
}


public class EffectPool : ObjectPool<EffectController>
{
    protected int _effId;
    protected EffectData data;
    protected GameObject _protoType;
    protected GameObject _protoTypeBack;

    protected CommandChannel _channel;

    /// <summary>
    /// Clones the effect data so every controller from this pool shares one copy. Prefabs are
    /// loaded by the last path segment, and a pathBack that is empty or a single space means there
    /// is no back layer.
    /// </summary>
    public EffectPool(int id, CommandChannel channel) : base(32)
    {
        _channel = channel;
        if (id != 0)
        {
            _effId = id;
            EffectData tempData = FileDataManagerLagacy.GetInstance().GetSystemData(DATA_TYPE.DATA_TYPE_EFFECT, id) as EffectData;
            this.data = EffectDataExtend.Clone(tempData);
            string path = this.data.path.Split('/').Last();

            _protoType = channel.PostCommand("getOrLoadResource", path,0) as GameObject;

            if (_protoType == null)
                UnityEngine.Debug.LogWarning("特效资源" + this.data.path + "加载失败");

            if (this.data.pathBack!=string.Empty&&this.data.pathBack!=" ")
            {
                string pathBack = this.data.pathBack.Split('/').Last();

                _protoTypeBack = channel.PostCommand("getOrLoadResource", pathBack, 0) as GameObject;

                if (_protoTypeBack == null)
                    UnityEngine.Debug.LogWarning("特效资源" + this.data.pathBack + "加载失败");
            }
        }
    }

    public int Id
    {
        get
        {
            return this._effId;
        }
    }

    /// <summary>
    /// Each new controller is added to a fresh prefab instance and initialised once here. After
    /// that, pooled reuse only calls Reset.
    /// </summary>
    protected override EffectController CreateObject()
    {
        if (_protoType == null)
        {
            UnityEngine.Debug.LogError("预制物为空!请检查资源是否出错。ID:" + this.Id + "  path:" + this.data.path);
        }
        GameObject child = Object.Instantiate(_protoType) as GameObject;
        EffectController effController = child.AddComponent<EffectController>();
        effController.Init(_channel, this.data, _protoTypeBack);
        return effController;
    }

    protected override void OnInit(EffectController effObj)
    {

    }

    protected override void OnRetrieve(EffectController effObj)
    {
        
    }

    protected override void OnDestroy(EffectController effObj)
    {
        Object.Destroy(effObj.gameObject);
    }

    /// <summary>
    /// Drops the prefab and data references before letting the base pool release its objects.
    /// </summary>
    public override void Dispose(){
        this._channel = null;
        this._protoType = null;
        this._protoTypeBack = null;
        this.data = null;
        base.Dispose();
    }
}
