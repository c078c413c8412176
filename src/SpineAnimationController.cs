/*
 * Wraps the SkeletonAnimation found on its GameObject and exposes speed, pause, validity, flip,
 * sort order, activity and track playback. Each setting is cached in a field and pushed to the
 * skeleton when one is present. Init reapplies every cached value after locating the component.
 * PlayAnimation subscribes once to the Spine state's Event and Complete callbacks and forwards
 * them through OnSpineEvent and OnAnimationCompleted, tagged with the last requested animation
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

/*
 * ((((SkeletonAnimation))))Spine动画控制器
 * 使用说明：挂到挂有SkeletonAnimation的GameObject上
 * 添加监听事件示列：
 *         _attackAnim.OnSpineEvent += e => AddLog("Event-" + e.String);
           _attackAnim.OnAnimationCompleted += s => AddLog("Complete-" + s);
           _attackAnim.OnChangeAnimation += s => AddLog("ChangeAnimation-" + s);
 */




public class SpineAnimationController : MonoBehaviour
{
    //游戏对象
    protected GameObject _gameObject;

    //SkeletonAnimation对象
    protected SkeletonAnimation _skeletonAnim;

    //当前动画名
    protected string _currentAnimationName;

    //是否被暂停
    protected bool _paused;

    //动画是否有效
    private bool _valid;

    //左右翻转

    protected bool _flipX;

    //显示层次

    protected int _sortingOrder;

    /// <summary>
    /// Kept apart from the skeleton's timeScale so that unpausing can restore it; 1 is normal
    /// speed.
    /// </summary>
    protected float _gameSpeed = 1;

    //是否激活

    protected bool _active = true;

    /// <summary>
    /// 动画事件
    /// </summary>
    public delegate void EventDelegate(Spine.Event e);

    /// <summary>
    /// 动画播放完毕
    /// </summary>
    public delegate void EventAnimCompleted(string animName);




    public event EventDelegate OnSpineEvent;

    /// <summary>
    /// Reports _currentAnimationName at the moment of completion, which is the last animation
    /// requested on any track, not necessarily the one that finished.
    /// </summary>
    public event EventAnimCompleted OnAnimationCompleted;

    /// <summary>
    /// Raised by PlayAnimation right after the new animation is set.
    /// </summary>
    public event EventAnimCompleted OnChangeAnimation;



    /// <summary>
    /// 动画名
    /// </summary>
    public string CurrentAnimationName
    {
        get
        {
            return _currentAnimationName;
        }
    }

    public GameObject GameObject
    {
        get
        {
            return _gameObject;
        }
    }

    public SkeletonAnimation SkeletonAnim
    {
        get
        {
            return _skeletonAnim;
        }
    }

    /// <summary>
    /// 游戏速度
    /// </summary>
    public float GameSpeed
    {
        get
        {
            return _gameSpeed;
        }
        set
        {
            _gameSpeed = value;
            // While paused the speed is only stored. timeScale stays 0 until Paused is cleared,
            // which then applies the stored speed.
            if (_skeletonAnim != null && !_paused)
            {

                _skeletonAnim.timeScale = value;
            }
        }
    }

    /// <summary>
    /// 是否停止
    /// </summary>
    public bool Paused
    {
        get
        {
            return _paused;
        }
        set
        {
            _paused = value;
            if (_skeletonAnim != null)
            {
                if (_paused)
                {
                    _skeletonAnim.timeScale = 0;
                }
                else
                {
                    _skeletonAnim.timeScale = _gameSpeed;
                }
            }
        }
    }

    public bool Valid
    {
        get
        {
            return _valid;
        }
        set
        {
            _valid = value;
            if (_skeletonAnim != null)
            {
                _skeletonAnim.valid = value;
            }
        }
    }

    public bool FlipX
    {
        get
        {
            return _flipX;
        }
        set
        {
            _flipX = value;
            if (_skeletonAnim != null)
            {
                _skeletonAnim.skeleton.FlipX = _flipX;
            }
        }
    }

    public bool Active
    {
        get
        {
            return _active;
        }
        set
        {
            _active = value;

            // Turns the GameObject, this component and the skeleton on or off together.
            _gameObject.SetActive(_active);
            enabled = _active;
            if (_skeletonAnim != null)
            {
                _skeletonAnim.enabled = _active;
            }
        }
    }

    public int SortingOrder
    {
        get
        {
            return _sortingOrder;
        }
        set
        {
            _sortingOrder = value;
            // The order is written to each renderer VisitHelper visits on the object, not only to
            // the skeleton.
            VisitHelper.visitAllRenderer(_gameObject, (renderer) =>
            {
                renderer.sortingOrder = _sortingOrder;
            });
        }
    }

    //初始化

    public virtual void Init()
    {
        _gameObject = gameObject;
        // If several SkeletonAnimation components are visited, the last one visited wins, and its
        // valid flag becomes the cached value.
        VisitHelper.visitAllCom<SkeletonAnimation>(_gameObject, (anim) =>
        {
            _skeletonAnim = anim;
            _valid = _skeletonAnim.valid;
        });
        // These self-assignments run each setter so cached values reach the newly found skeleton.
        // Paused runs after GameSpeed, so a controller paused at speed 2 ends with timeScale 0.
        GameSpeed = GameSpeed;
        Paused = Paused;
        Valid = Valid;
        FlipX = _flipX;
        Active = _active;
        SortingOrder = _sortingOrder;
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="name">动画名</param>
    /// <param name="loop">是否循环播放</param>
    /// <param name="trackIndex">轨道索引(多个动画叠加)</param>
    /// <param name="mixDuration">过度时间</param>
    /// <returns></returns>
    public virtual Spine.AnimationState PlayAnimation(string name, bool loop = false, int trackIndex = 0, float mixDuration = 0)
    {
        _currentAnimationName = name;
        Spine.AnimationState state = _skeletonAnim.state;
        // The track is cleared and skeleton time reset before SetAnimation, so the new animation
        // starts from its first frame.
        state.ClearTrack(trackIndex);
        _skeletonAnim.skeleton.Time = 0;
        state.SetAnimation(trackIndex, name, loop);
        TrackEntry track = state.GetCurrent(trackIndex);
        // Removing the handler before adding it keeps exactly one subscription on the state,
        // however often PlayAnimation is called.
        state.Event -= OnEvent;
        state.Event += OnEvent;
        state.Complete -= OnComplete;
        state.Complete += OnComplete;
        if (OnChangeAnimation != null)
            OnChangeAnimation(_currentAnimationName);
        return state;
    }

    /// <summary>
    /// Spine raises Complete each time a track reaches the end of its animation, so a looping
    /// animation reports once per loop.
    /// </summary>
    protected virtual void OnComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (OnAnimationCompleted != null)
            OnAnimationCompleted(_currentAnimationName);
    }

    protected virtual void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (OnSpineEvent != null)
            OnSpineEvent(e);
    }


    //查找骨骼

    public virtual Spine.Bone FindBone(string boneName)
    {
        return _skeletonAnim.skeleton.FindBone(boneName);
    }

    /// <summary>
    /// 是否存在这个名字的动画播放
    /// </summary>
    /// <param name="name">动画名</param>
    public virtual bool HasAnimation(string name)
    {
        List<Spine.Animation> anims = _skeletonAnim.skeleton.data.Animations;
        // Names are compared exactly, including case.
        return anims.Exists((anim) =>
        {
            return anim.name == name;
        });
    }

    public virtual Spine.Animation GetAnimationByName(string name)
    {
        List<Spine.Animation> anims = _skeletonAnim.skeleton.data.Animations;
        return anims.Find((anim) =>
        {
            return anim.name == name;
        });
    }

    /// <summary>
    /// 重置动画系统
    /// </summary>
    public virtual void ResetAnimation()
    {
        _skeletonAnim.Reset();
    }

    /// <summary>
    /// Clears cached references and removes all subscribers from the three events.
    /// </summary>
    protected virtual void OnDestroy()
    {
        _gameObject = null;
        _skeletonAnim = null;
        _currentAnimationName = null;
        OnSpineEvent = null;
        OnAnimationCompleted = null;
        OnChangeAnimation = null;
    }
}
