/*
 * Runs one pooled visual effect that wraps a Spine, Animator or particle prefab. Init wires the
 * prefab once when the pool creates it. Reset places, scales and starts it on each reuse, and
 * Update keeps pause state, game speed, sorting order and position in step with the battle every
 * frame. The effect ends through animation completion, a life timer, its followed combatant being
 * destroyed, or an explicit PlayEndAnimation, and each of these routes goes through Dispose.
 * Dispose hands the object back to the EffectManager pool, so Init must run before any other call,
 * and Reset must run again before the effect is shown a second time.
 */
using System;
using UnityEngine;
using Spine.Unity;
using Object = UnityEngine.Object;

public class EffectController: MonoBehaviour{
    
    protected int _effectId;
    
    private bool retrieved;
    
    /// <summary>
    /// Counts live instances; OnDestroy makes the matching RemoveObjectNum call.
    /// </summary>
    public EffectController()
    {
        ObjectCounter.AddObjectNum(GetType());
    }


    private CommandChannel _channel;
    private EffectData _effectData;
    private GameObject _display;//显示对象
    private GameObject _displayBack;
    private EffectAnimationController _spinAnimController;
    private EffectAnimationController _spinAnimControllerBack;

    private bool _inited = false;
    private float _lifeTime = 0;
    private float _lifeCounter;
    private Combatant _followCombatant;
    /// <summary>
    /// The setter moves the destroy listener from the old combatant to the new one, so only the
    /// current target can dispose this effect. Setting null (as Dispose does) just unsubscribes.
    /// </summary>
    public Combatant FollowCombatant
    {
        get
        {
            return _followCombatant;
        }
        set
        {
            if (_followCombatant!=null&&_followCombatant.roleProxy!=null)
            {
                _followCombatant.roleProxy.roleEventManager.RemoveListener(FollowCombatantDestroyHandler);
            }
            _followCombatant = value;
            if (_followCombatant!=null&&_followCombatant.roleProxy!=null)
            {
                _followCombatant.roleProxy.roleEventManager.AddListener(FollowCombatantDestroyHandler);
            }
        }
    }

    /// <summary>
    /// Only the "destroy" role event matters here, and it sends the effect back to the pool.
    /// </summary>
    private void FollowCombatantDestroyHandler(Role.RoleEvent e)
    {
        if (e.Name == "destroy")
        {
            Dispose();
        }
    }

    public Action<EffectController> OnComplete { get; set; }
    public Action<EffectController> OnEvent { get; set; }
    public  bool FollowBone;
    private Spine.Bone _bone;
    private bool _isParticle;
    public Camera FollowCamera;
    public int startSortingOrder;
    public bool PlayOnGamePaused;
    public int EffectId { get {
            return _effectId;
        }
    }

    public GameObject DisplayObject
    {
        get {return this._display; }
    }

    /// <summary>
    /// A negative life time marks an effect that never times out. UpdateLifeCounter ignores it, and
    /// OnAnimationCompleted keeps it alive.
    /// </summary>
    public bool Loop {
        get {
            return this._lifeTime < 0;
        }
    }


    /// <summary>
    /// Runs once per pooled instance, and a second call only logs an error. It parents the effect
    /// under the battle's effect container and gives any EffectComponent a back-reference. It adds
    /// an EffectAnimationController to the front prefab if it holds a SkeletonAnimation, and does
    /// the same for the optional back prefab, which is instantiated as a child.
    /// </summary>
    public void Init(CommandChannel channel, EffectData effData, GameObject _protoTypeBack)
    {
        if (_inited)
        {
            UnityEngine.Debug.LogError("特效" + effData.id + "已经被初始化过!");
            return;
        }
        _inited = true;
        _channel = channel;
        _effectData = effData;
        _effectId = effData.id;

        _display = this.gameObject;
        GameObject parent = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_CONTAINER) as GameObject;
        _display.transform.parent = parent.transform;
        EffectComponent com = _display.GetComponent<EffectComponent>();
        if (com != null)
        {
            com.obj = this;
        }

        VisitHelper.visitAllCom<SkeletonAnimation>(_display, anim =>
        {
            _spinAnimController = _display.AddComponent<EffectAnimationController>();
            _spinAnimController.Init();
        });

        if (_protoTypeBack!=null)
        {
            _displayBack = GameObject.Instantiate(_protoTypeBack) as GameObject;
            _displayBack.transform.parent = _display.transform;
            VisitHelper.visitAllCom<SkeletonAnimation>(_displayBack, anim =>
            {
                _spinAnimControllerBack = _displayBack.AddComponent<EffectAnimationController>();
                _spinAnimControllerBack.Init();
            });
        }


        Rigidbody2D rigidbody2d = _display.GetComponent<Rigidbody2D>();
        if (rigidbody2d != null)
        {
            // Makes any 2D rigidbody kinematic, so physics does not move the effect and its
            // position comes only from this script.
            rigidbody2d.isKinematic = true;
        }
    }



    /// <summary>
    /// Prepares a pooled effect for display. When a combatant is followed, the offset from that
    /// combatant is stored with z dropped, and Update applies it later. The scale is multiplied by
    /// the data scale. A nonzero dirX forces the x sign; for example, scale 1 with data scale 2 and
    /// dirX -1 gives x = -2.
    /// </summary>
    public void Reset(Vector3 pos, Vector3 scale, Vector3 rotation,string _name, float lifeTime = 0, bool SlowEnabled = true)
    {
        this.SetEnabled(true);

        if (this.FollowCombatant != null)
        {
            _positionOffset = pos - this.FollowCombatant.GetPosition();
            _positionOffset.z = 0;
            _display.transform.localPosition = pos;
        }
        else
        {
            _display.transform.localPosition = pos;
        }

        scale = scale * _effectData.scale;
        if (_effectData.dirX != 0)
        {
            scale.x = Mathf.Abs(scale.x) * _effectData.dirX;
        }

        VisitHelper.visitAllCom<ParticleSystem>(_display, particleSys=>
        {
            _isParticle = true;
        });
        // Particle systems are flipped with a 180° y rotation rather than a negative scale, so the
        // scale computed above is not applied to them.
        if (!_isParticle)
        {
            this._display.transform.localScale = scale;
            if (_effectData.randomRotation != 0)
            {
                rotation.z += UnityEngine.Random.Range(0f, 360f);
            }
            this._display.transform.rotation = Quaternion.Euler(rotation);
        }
        else
        {
            rotation.y = scale.x > 0 ? 0 : 180;
            this._display.transform.localRotation = Quaternion.Euler(rotation);
        }

        this._display.name = _name;

        this._lifeTime = lifeTime;
        this._lifeCounter = 0;

        this.SlowEnabled = SlowEnabled;


        VisitHelper.visitAllCom<Animator>(_display, (anim =>
        {
            _display.SetActive(true);
            anim.Play("anim");
            // Update(0) applies the first frame of "anim" at once, so the effect does not show a
            // stale pose for one frame.
            anim.Update(0);

        }));


        if (_spinAnimController != null)
        {

            // These handlers are added on every Reset, and Dispose removes them, so a pooled
            // effect does not collect duplicate subscriptions.
            _spinAnimController.OnSpineEvent += _spinAnimController_OnSpineEvent;
            _spinAnimController.OnAnimationCompleted += _spinAnimController_OnAnimationCompleted;
            _spinAnimController.PlayStart();
            // With a positive life time, a Spine effect uses the end time of its track 0 entry
            // instead. UpdateLifeCounter then ignores it, because the Spine controller decides
            // completion.
            if (_lifeTime > 0 && _spinAnimController.SkeletonAnim.state != null)
            {
                Spine.TrackEntry currentEntry = _spinAnimController.SkeletonAnim.state.GetCurrent(0);
                if (currentEntry != null)
                {
                    _lifeTime = currentEntry.EndTime;
                }
            }
        }

        if (this._spinAnimControllerBack != null)
        {
            this._spinAnimControllerBack.PlayStart();
        }

        // A bone named in the data overrides any bone set earlier through SetFollowBone for this
        // Reset.
        if (!string.IsNullOrEmpty(_effectData.buffBoneName)&&this.FollowCombatant!=null)
        {
            _bone = this.FollowCombatant.useOutfit.FindBone(_effectData.buffBoneName);
        }
    }

    /// <summary>
    /// Only fills an empty slot, so a bone found by Reset or set earlier wins.
    /// </summary>
    public void SetFollowBone(Spine.Bone bone)
    {
        if (this._bone == null)
        {
            this._bone = bone;
        }
    }

    void _spinAnimController_OnSpineEvent(Spine.Event e)
    {
        if (OnEvent != null)
        {
            OnEvent(this);
        }
    }

    /// <summary>
    /// The "end" clip always disposes the effect. Any other clip first notifies OnComplete. The
    /// effect then stays alive if it loops or has an EffectComponent, and otherwise returns to the
    /// pool.
    /// </summary>
    private void _spinAnimController_OnAnimationCompleted(string animName)
    {
        
        if (animName == "end")
        {
            Dispose();
        }
        else
        {
            if (OnComplete!=null)
            {
                OnComplete(this);
            }

            if (_lifeTime<0)
            {
                return;
            }
            if (_display.GetComponent<EffectComponent>()!=null)
            {
                return;
            }
            Dispose();
        }
    }

    /// <summary>
    /// If the front Spine controller has an "end" clip, disposal waits for that clip to finish
    /// through OnAnimationCompleted. Without one, the effect is disposed at once, even while the
    /// back layer's end clip is still playing.
    /// </summary>
    public void PlayEndAnimation()
    {
        if (_spinAnimControllerBack!=null)
        {
            _spinAnimControllerBack.PlayEnd();
        }

        if (this._spinAnimController != null && _spinAnimController.HasAnimation("end"))
        {
            _spinAnimController.PlayEnd();
        }
        else
        {
            Dispose();
        }
    }

    /// <summary>
    /// Requires Init first, since every step posts commands through the channel.
    /// </summary>
    public void Update()
    {
        // Pausing only touches the Spine controllers, and effects flagged PlayOnGamePaused keep
        // playing. Resuming always unpauses.
        if ((bool)_channel.PostCommand(BattleFieldCommandConst.GET_IS_PAUSED) || RunTimeState.isFreezeAll)
        {
            if (!PlayOnGamePaused)
            {
                if (_spinAnimController != null && !_spinAnimController.Paused)
                {
                    _spinAnimController.Paused = true;
                }

                if (_spinAnimControllerBack != null && !_spinAnimControllerBack.Paused)
                {
                    _spinAnimControllerBack.Paused = true;
                }
            }
        }
        else
        {
            if (_spinAnimController != null && _spinAnimController.Paused)
            {
                _spinAnimController.Paused = false;
            }
            if (_spinAnimControllerBack != null && _spinAnimControllerBack.Paused)
            {
                _spinAnimControllerBack.Paused = false;
            }
        }
        this.UpdateLifeCounter();
        int sorting = startSortingOrder;
        if (FollowCombatant!=null&&FollowCombatant.info != null)
        {
            sorting = FollowCombatant.info.sortingOrder;
        }

        // The front layer is drawn above the base order and the back layer below it. For example,
        // a combatant order of 100 and an effect order of 5 give 105 and 95.
        int orderFront = sorting + _effectData.sortingOrder;
        int orderBack = sorting - _effectData.sortingOrder;
        if (_spinAnimController != null)
        {
            _spinAnimController.SortingOrder = orderFront;
        }
        else
        {
            VisitHelper.visitAllRenderer(_display, renderer =>
            {
                renderer.sortingOrder = orderFront;
            });
        }

        if (_displayBack != null)
        {
            if (_spinAnimControllerBack != null)
            {
                _spinAnimControllerBack.SortingOrder = orderBack;
            }
            else
            {
                VisitHelper.visitAllRenderer(_displayBack, renderer =>
                {
                    renderer.sortingOrder = orderBack;
                });

            }
            
        }

        // A camera-bound effect copies only the camera's x and y and keeps its own z. It returns
        // early, so combatant following is skipped.
        if (FollowCamera != null)
        {
            Vector3 position = _display.transform.position;
            Vector3 camPos = FollowCamera.transform.position;

            position.x = camPos.x;
            position.y = camPos.y;

            _display.transform.position = position;

            return;
        }
        if (FollowCombatant != null)
        {
            GameObject targetDisplay = FollowCombatant.GetDisplay();
            if (targetDisplay != null)
            {
                //绑定骨骼的效果直接跟随骨骼坐标
                if (_bone != null)
                {
                    // Adds the bone's world coordinates, scaled by the target's local scale, to
                    // the target's local position. For example, a target at x 3 with scale.x -2
                    // and bone WorldX 1 gives x = 1.
                    Vector3 pos = targetDisplay.transform.localPosition;
                        
                    Vector3 targetScale = targetDisplay.transform.localScale;

                    pos.x += _bone.WorldX * targetScale.x;
                    pos.y += _bone.WorldY * targetScale.y;

                    _display.transform.localPosition = pos;
                }
                else
                {
                    // Without a bone, the effect tracks the combatant's fixed position plus the
                    // offset captured in Reset.
                    Vector3 position = FollowCombatant.roleProxy.FixedPosition;

                    position += _positionOffset;

                    _display.transform.position = position;

                    if (!FollowBone)
                    {
                        // The data's dirX takes priority over the combatant's facing. The
                        // magnitude comes from the current world scale, so only the sign changes.
                        Vector3 eScale = _display.transform.lossyScale;
                        if (_effectData.dirX != 0)
                        {
                            eScale.x = Mathf.Abs(eScale.x) * _effectData.dirX;
                        }
                        else
                        {
                            eScale.x = Mathf.Abs(eScale.x) * FollowCombatant.dirX;
                        }
                        if (!_isParticle)
                        {
                            _display.transform.localScale = eScale;
                        }
                        else
                        {
                            Vector3 rotation = Vector3.zero;
                            rotation.y = eScale.x > 0 ? 0 : 180;
                            _display.transform.localRotation = Quaternion.Euler(rotation);
                        }
                    }
                }
            }
            else
            {
                // When the followed combatant has lost its display, only looping effects are
                // disposed; timed effects keep running to their end.
                if (Loop)
                {
                    Dispose();
                }
            }
            

        }

    }

    /// <summary>
    /// Passes the battle speed to the Spine controllers when slowing is enabled. The manual timer
    /// runs only for timed effects that have neither an EffectComponent nor a Spine controller. For
    /// example, a life time of 2 at game speed 0.5 disposes after about 4 real seconds.
    /// </summary>
    protected void UpdateLifeCounter()
    {
        float gameSpeed = (float)_channel.PostCommand(BattleFieldCommandConst.GET_GAME_SPEED);
        if (this.SlowEnabled)
        {
            if (this._spinAnimController != null)
            {
                this._spinAnimController.GameSpeed = gameSpeed;
            }
            if (this._spinAnimControllerBack != null)
            {
                this._spinAnimControllerBack.GameSpeed = gameSpeed;
            }
        }

        if (_lifeTime <= 0)
        {
            return;
        }
        if (_display.GetComponent<EffectComponent>() != null)
        {
            return;
        }

        if (this._spinAnimController != null)
        {
            return;
        }

        _lifeCounter += Time.deltaTime * gameSpeed;
        if (this._lifeCounter >= this._lifeTime)
        {
            Dispose();
        }
    }

    /// <summary>
    /// Toggles both display objects, this component's own Update, and the Spine controllers' Active
    /// flag together.
    /// </summary>
    public void SetEnabled(bool p)
    {
        this._display.SetActive(p);

        if (this._displayBack != null)
        {
            this._displayBack.SetActive(p);
        }

        this.enabled = p;
        if (_spinAnimController != null)
        {
            _spinAnimController.Active = p;
        }
        if (_spinAnimControllerBack != null)
        {
            _spinAnimControllerBack.Active = p;
        }
    }
    /// <summary>
    /// The world-space offset from the followed combatant, set by Reset or through PositionOffset.
    /// </summary>
    Vector3 _positionOffset = Vector3.zero;

    public Vector3 PositionOffset { set { this._positionOffset = value; } }

    /// <summary>
    /// When false, the Spine controllers do not receive the battle game speed. The life timer still
    /// scales with it.
    /// </summary>
    public bool SlowEnabled = true;

    public void ResetAnimation()
    {
        if (this._spinAnimController != null)
        {
            this._spinAnimController.ResetAnimation();
        }
        if (this._spinAnimControllerBack != null)
        {
            this._spinAnimControllerBack.ResetAnimation();
        }
    }

    //回收至缓存对象池
    public void Dispose()
    {
        // A null channel means Init never ran or OnDestroy already cleared it, so there is no
        // manager to return to.
        if (_channel == null)
        {
            return;
        }
        if (this._spinAnimController != null)
        {
            _spinAnimController.OnSpineEvent -= _spinAnimController_OnSpineEvent;
            _spinAnimController.OnAnimationCompleted -= _spinAnimController_OnAnimationCompleted;
        }
        this.OnComplete = null;
        this.OnEvent = null;
        // Goes through the property so the destroy listener on the combatant is removed.
        FollowCombatant = null;
        FollowCamera = null;
        _bone = null;
        EffectManager effectManager = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
        // The manager removes this effect from its active list, disables it and returns it to the
        // pool for its effect id.
        effectManager.DisposeEffectController(this);
    }

    /// <summary>
    /// Runs when the GameObject is really destroyed, for example when the pool discards it. It
    /// drops every reference and balances the counter increment made in the constructor.
    /// </summary>
    public void OnDestroy()
    {
        _bone = null;
        _effectData = null;
        _channel = null;
        _display = null;
        _displayBack = null;
        if (this._spinAnimController != null)
        {
            _spinAnimController.OnSpineEvent -= _spinAnimController_OnSpineEvent;
            _spinAnimController.OnAnimationCompleted -= _spinAnimController_OnAnimationCompleted;
        }
        this.OnComplete = null;
        this.OnEvent = null;
        this._spinAnimController = null;
        this._spinAnimControllerBack = null;
        FollowCombatant = null;
        FollowCamera = null;
        ObjectCounter.RemoveObjectNum(GetType());
    }

}
