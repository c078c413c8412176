/*
 * Runs one bullet's life on a Unity GameObject, from setup to removal. BulletInfo is built from
 * bullet, skill and weapon table data, and it turns pipe-separated table strings into knockback,
 * shake, flash, cluster and hit-pause settings. BaseBullet.Init copies that info into the display
 * transform, into a BulletView holding the logical position, rotation and scale, and into a
 * BulletBehaviour component, and then runs the bullet's script. Each frame UpdateBullet advances
 * movement and depth, pushes the BulletView onto the transform, counts lifetime and updates the
 * script. Setting IsDead leads through the end animation or straight to removal, and Disapper then
 * fires the destroy callbacks and leaves the state at 10 until Init is called again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Game.BattleScript;
using Assets.gameSystem.bullet.core.view;
using System.Globalization;


namespace Assets.gameSystem.bullet
{
    /// <summary>
    /// MonoBehaviour base for bullets. It owns the numbered state machine and the per-frame update
    /// order, and its virtual members are the points a derived bullet class can override.
    /// </summary>
    public class BaseBullet : MonoBehaviour
    {
        /// <summary>
        /// Counts live instances through ObjectCounter, and OnDestroy removes that count again, so
        /// the two calls must stay paired. The view is created once here and kept across later Init
        /// calls.
        /// </summary>
        public BaseBullet()
        {
            ObjectCounter.AddObjectNum(typeof(BaseBullet));

            this.bulletView = new BulletView();
            this.IsDead = false;
            this.isMultipleTarget = true;
        }


        /// <summary>
        /// Single callback that Disapper invokes once and then clears. InitGroundSign assigns it,
        /// replacing any earlier value, so that the ground sign effect is disposed.
        /// </summary>
        public Action OnDestroyAction;

        public BulletView bulletView;


        protected BulletInfo _bulletInfo;
        public BulletInfo bulletInfo
        {
            get
            {
                return this._bulletInfo;
            }
        }


        public delegate void DestroyBullet(BaseBullet bullet);
        /// <summary>
        /// Disapper invokes this with this bullet before OnDestroyAction. OnDestroy clears it.
        /// </summary>
        public DestroyBullet destroyBullet;

        public GameObject DisplayObject { get; set; }
        protected bool _isDead;
        /// <summary>
        /// Extra Z rotation that MoveZ computes from vertical movement and SetRotation adds to the
        /// requested angle. Init resets it to 0.
        /// </summary>
        protected float rotaZOffset;



        public float LifeTime { get; set; }
        /// <summary>
        /// Seconds that UpdateBullet adds up toward LifeTime. Init resets it.
        /// </summary>
        protected float _lifeTimer;

        public int currenthitTimes { get; set; }
        protected int _hitTimes;
        public int hitTimes
        {
            get { return this._hitTimes; }
            set { this._hitTimes = value; }
        }
        public float hitInterval { get; set; }
        public int sortingOrder;
        public int PartIndex { get; set; }
        /// <summary>
        /// Init sets this from the table's dieOnInvisible flag. When it is true, OnBecameInvisible
        /// marks the bullet dead.
        /// </summary>
        protected bool dispearOnBecameInvisible = true;
        /// <summary>
        /// Loop flag that PlayLoopAnimation passes to the 'animation' or 'loop' spine animation.
        /// </summary>
        public bool loop = true;

        /// <summary>
        /// 是否可以对多目标造成作用
        /// </summary>
        /// <value><c>true</c> if is multiple target; otherwise, <c>false</c>.</value>
        public bool isMultipleTarget { get; set; }

        /// <summary>
        /// Makes Disapper's callbacks run only once for each Init. Init clears it.
        /// </summary>
        protected bool _dispapperd;
        /// <summary>
        /// Damage multiplier produced by Attack. It stays at 1 unless ChangePowerByDistance is on,
        /// and Init resets it to 1.
        /// </summary>
        protected float _powerByDistance = 1f;


        public virtual bool IsDead
        {
            get
            {
                return this._isDead;
            }

            set
            {
                this._isDead = value;
                // Setting true switches off the BulletBehaviour found on DisplayObject. It then
                // either plays the end animation (state 3, whose completion leads to state 4) or
                // goes straight to removal (state 4). Setting false only stores the flag, which is
                // why Init can call it before the behaviour is configured.
                if (this._isDead)
                {
                    
                    BulletBehaviour bb = DisplayObject.GetComponent<BulletBehaviour>();
                    bb.TestEnabled = false;
                    bb.enabled = false;

                    if (this._spineAnimController != null && _spineAnimController.HasAnimation("end"))
                    {
                        this.SetState(3);
                    }
                    else
                    {
                        this.SetState(4);
                    }
                }
            }
        }

        /// <summary>
        /// 获取z轴坐标
        /// 这里的z轴坐标是指战场真实的距离非Unity3D的距离
        /// </summary>
        /// <value>The pz.</value>
        public float pz
        {
            get
            {
                // A bullet that follows a combatant reports that combatant's depth. Any other
                // bullet subtracts its launch height from the view Y, so Y 3.0 with
                // HeightFromFloor 1.0 gives 2.0.
                if (!bulletInfo.followCombatant)
                {
                    return this.bulletView.Y - this.bulletInfo.HeightFromFloor;
                }

                return this.bulletInfo.Combatant.roleProxy.pz;
            }
        }

        /// <summary>
        /// 根据子弹的当前位置与攻击目标的关系得到的能量系数
        /// </summary>
        /// <value>The power by distance.</value>
        public float PowerByDistance
        {
            get
            {
                return this._powerByDistance;
            }

        }

        public bool ChangePowerByDistance
        {
            // This property, MaxPower and MinPower forward to the BulletBehaviour, so they can
            // only be used after Init has assigned _bulletBehaviour.
            get
            {
                return _bulletBehaviour.ChangePowerByDistance;
            }
            set
            {
                _bulletBehaviour.ChangePowerByDistance = value;
            }
        }

        public float MaxPower
        {
            get
            {
                return _bulletBehaviour.MaxPower;
            }
            set
            {
                _bulletBehaviour.MaxPower = value;
            }
        }

        public float MinPower
        {
            get
            {
                return _bulletBehaviour.MinPower;
            }
            set
            {
                _bulletBehaviour.MinPower = value;
            }
        }
        /// <summary>
        /// 不符合逻辑的设定(从其他地方复制过来)
        /// </summary>
        /// <value>The effect sorting order.</value>
        public int EffectSortingOrder
        {
            get;
            set;
        }

        public CommandChannel Channel { get; set; }

        /// <summary>
        /// 子弹状态:
        /// 1.播放外形第一个动作
        /// 2.子弹效果状态
        /// 3.播放结束动作
        /// 4.消失状态
        /// </summary>
        public int State { get { return _state; } }

        public BattleScript.Script Script
        {
            get
            {
                return _script;
            }
        }
        
        public int DirX
        {
            get
            {
                return this._bulletInfo.DirX;
            }
            set
            {
                // Writes the info and, once Init has set the behaviour, the behaviour as well, so
                // the two directions stay the same.
                _bulletInfo.DirX = value;
                if (_bulletBehaviour != null)
                {
                    _bulletBehaviour.DirX = value;
                }
            }
        }

        #region Fields


        protected int _state;
        protected SpineAnimationController _spineAnimController;
        protected BulletBehaviour _bulletBehaviour;
        protected BulletMoveBahaviour _bulletMoveBehaviour;
        protected BattleScript.BulletScript _script;

        #endregion

        public float GameSpeed
        {
            get
            {
                // Reads 0 and ignores writes when the bullet has no spine controller, as with
                // bullets animated only by Animator components.
                if (_spineAnimController != null)
                    return _spineAnimController.GameSpeed;

                return 0f;
            }

            set
            {
                if (_spineAnimController != null)
                {
                    _spineAnimController.GameSpeed = value;
                }
            }
        }


        public virtual void Init(CommandChannel channel, BulletInfo bulletInfo = null)
        {
            // Re-arms the bullet for a launch. The timers, flags and power reset here are
            // per-launch state, so the method can run again on the same component after Disapper.
            // With a null bulletInfo it stops after activating and resetting, and no behaviour,
            // script or animation is set up.
            this.IsDead = false;


            this.DisplayObject.SetActive(true);
            this.Channel = channel;

            this.rotaZOffset = 0;
            this._lifeTimer = 0;

            this._dispapperd = false;
            this._powerByDistance = 1f;

            this._bulletInfo = bulletInfo;
            if (bulletInfo == null)
                return;

            // The script is created only once and then kept. Later Init calls only rebind its
            // owner.
            if (this._script == null)
                this._script = new BattleScript.BulletScript(channel, this);

            this._script.UpdateOwner();


            bulletInfo.BulletId = bulletInfo.BulletId;
            bulletInfo.bulletData = bulletInfo.bulletData;
			
            // Only a value of 1 makes the bullet die when it goes off screen.
            this.dispearOnBecameInvisible = bulletInfo.LocalFileData.dieOnInvisible == 1;

            this._hitTimes = bulletInfo.bulletData.hitTimes;
            this.hitInterval = bulletInfo.bulletData.hitInterval;
            this.LifeTime = bulletInfo.bulletData.lifeTime;

            Vector3 position = bulletInfo.postionVec;
            Vector3 rotation = bulletInfo.rotationVec;
            // Must run before scaleVec is read below, because for DirX -1 it writes a mirrored
            // scale back into bulletInfo. Position and rotation were already copied as Vector3
            // values.
            InitUnusualData(bulletInfo);

            bulletView.RotationZ = rotation.z;


            GameObject displayObject = this.DisplayObject;
            displayObject.name = "bullet" + bulletInfo.BulletId;
            // Parents the display under the container object that the channel command returns.
            displayObject.transform.parent = (channel.PostCommand(BattleFieldCommandConst.GET_BULLET_CONTAINER) as GameObject).transform;
            displayObject.transform.position = position;
            bulletView.X = position.x;
            bulletView.Y = position.y;
            bulletView.Z = position.z;
            // A Z of exactly 0 is replaced by the depth derived from Y through FixZ.
            if (bulletView.Z == 0)
            {
                bulletView.Z = FixZ(bulletView.Y);
            }
            Vector3 scale = bulletInfo.scaleVec;
            Vector3 euler = rotation;
            displayObject.transform.localRotation = Quaternion.Euler(euler);
            displayObject.transform.localScale = scale;

            // The first order is the table order plus the effect offset. From the first
            // UpdateBullet on, UpdateSortingOrder replaces it with a value based on the floor.
            sortingOrder = bulletInfo.sortingOrder + EffectSortingOrder;
            VisitHelper.visitAllCom<Renderer>(displayObject, delegate(Renderer gob)
            {
                gob.sortingOrder = this.sortingOrder;
            });

            // Copies launch data into the BulletBehaviour component, which is reused when already
            // present. The behaviour's own Init waits until the bullet enters state 2.
            var bulletBehaviour = GetBulletBehaviour();
            bulletBehaviour.Combatant = bulletInfo.Combatant;
            bulletBehaviour.SetChannel(bulletInfo.Channel); 
            bulletBehaviour.pz = bulletInfo.pz;
            bulletBehaviour.Bullet = this;
            bulletBehaviour.SparkId = bulletInfo.bulletData.hitEffectId;
            bulletBehaviour.DefenceSparkId = bulletInfo.bulletData.defenceEffectIdf;
            bulletBehaviour.ExplodeEffId = bulletInfo.bulletData.explodeEffectId;
            bulletBehaviour.pzDiff = bulletInfo.bulletData.pzDiff;
            bulletBehaviour.SkillData = bulletInfo.skillData;
            bulletBehaviour.BulletData = bulletInfo.bulletData;
            bulletBehaviour.DirX = bulletInfo.DirX;
            bulletBehaviour.combatantProperty = bulletInfo.combatantProperty;
            bulletBehaviour.camp = bulletInfo.camp;
            bulletBehaviour.Script = _script;
            this._bulletBehaviour = bulletBehaviour;

            // Runs after _bulletBehaviour is assigned, so members that forward to it, such as
            // ChangePowerByDistance, work from this point.
            _script.RunScript(_bulletInfo.bulletData.script);

            // The spine controller is added only once, and only when a SkeletonAnimation exists.
            // Subscribing here and not on every Init means the completion handler is attached only
            // once.
            if (_spineAnimController == null)
            {
                var skeleton = DisplayObject.GetComponent<SkeletonAnimation>();
                if (skeleton != null)
                    this._spineAnimController = DisplayObject.AddComponent<SpineAnimationController>();
                if (_spineAnimController != null)
                {
                    _spineAnimController.Init();
                    this._spineAnimController.SortingOrder = this.sortingOrder;
                    this._spineAnimController.OnAnimationCompleted += _spineAnimController_OnAnimationCompleted;
                }
            }

            // With a 'start' animation the bullet waits in state 1 until that animation completes;
            // otherwise it enters state 2 at once. SetState ignores the current state, so this
            // relies on _state being different, as it is on first use (0) and after Disapper (10).
            if (_spineAnimController != null)
            {
                if (_spineAnimController.HasAnimation("start"))
                {
                    this.SetState(1);
                }
                else
                {
                    this.SetState(2);
                }
            }
            else
            {
                this.SetState(2);
            }

            // Runs last, after Channel is set, because it posts a command through Channel.
            this.InitGroundSign();
        }

        /// <summary>
        /// 初始化地面指示特效
        /// </summary>
        protected virtual void InitGroundSign()
        {
            // The effect is created only when groundSignData was supplied. On success, its
            // disposal is tied to OnDestroyAction, which Disapper invokes. A failed load is only
            // logged.
            if (bulletInfo.groundSignData != null)
            {
                EffectManager effectManager = Channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
                GroundSingData groundSignData = bulletInfo.groundSignData;
                var signEff = effectManager.CreateEff(groundSignData.ID, groundSignData.position, groundSignData.rotation, groundSignData.scale, 0, groundSignData.lifeTime);
                if (signEff == null)
                {
                    Debug.LogError("没有加载到特效:"+ groundSignData.ID);
                }
                else
                {
                    this.OnDestroyAction = delegate()
                    {
                        signEff.Dispose();
                    };
                }

            }
        }

        protected virtual void _spineAnimController_OnAnimationCompleted(string animName)
        {
            // Only 'start' and 'end' matter. Finishing 'start' enters the active state and
            // finishing 'end' enters removal; other animation names are ignored.
            if (animName == "start")
            {
                this.SetState(2);
            }
            else if (animName == "end")
            {
                this.SetState(4);
            }
        }


        /// <summary>
        /// 设置子弹状态
        /// 1.播放外形第一个动作
        /// 2.子弹效果状态
        /// 3.播放结束动作
        /// 4.消失状态
        /// </summary>
        /// <param name="state">State.</param>
        public virtual void SetState(int state)
        {
            // A request for the current state is ignored, so each state's side effects run once
            // per entry. States 1 and 3 call the spine controller directly, and their callers pick
            // them only after HasAnimation succeeded on a non-null controller.
            if (_state == state)
                return;
            _state = state;


            switch (_state)
            {
                case 1:
                    this._spineAnimController.PlayAnimation("start", false, 0, 0);
                    break;
                case 2:
                    // The behaviour receives the info only on entering this state, not in Init. A
                    // bullet with a 'start' animation therefore gets it only once that animation
                    // has completed.
                    this._bulletBehaviour.Init(this._bulletInfo);
                    this.PlayLoopAnimation();
                    break;

                case 3:
                    this._spineAnimController.PlayAnimation("end", false, 0, 0);
                    break;
                case 4:
                    // Removal runs the script's OnRemove and hides this object. It then spawns the
                    // table's remove effect at the current position with the bullet's sorting
                    // order and a lifetime argument of 1.
                    this._script.ExcuteMethod("OnRemove");
                    this.gameObject.SetActive(false);
                    EffectManager effectManager = Channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
                    effectManager.CreateEff(_bulletInfo.LocalFileData.removeEffectId,DisplayObject.transform.position,Vector3.zero,Vector3.one,sortingOrder, 1f);

                    break;
                // Disapper sets this state. It only records that the bullet has been released;
                // nothing is played.
                case 10:
                    break;

            }
        }

        protected virtual void PlayLoopAnimation()
        {
            // Starts any extra move behaviour first, then picks an animation. Without spine, every
            // Animator under the display plays 'anim'. With spine, 'animation' comes first and
            // 'loop' is the fallback; if neither exists, nothing new plays.
            if (_bulletMoveBehaviour != null)
            {
                this._bulletMoveBehaviour.StartMove();
            }
            

            if (this._spineAnimController == null)
            {
                VisitHelper.visitAllCom<Animator>(this.DisplayObject, delegate(Animator anim)
                {
                    anim.Play("anim");
                });

                return;
            }

            var animations = _spineAnimController.SkeletonAnim.skeleton.data.Animations;
            var hasAnimation = this._spineAnimController.HasAnimation("animation");

            if (hasAnimation)
            {
                this._spineAnimController.PlayAnimation("animation",loop,0,0);
            }
            else
            {
                var hasAnimationLoop = this._spineAnimController.HasAnimation("loop");
                if (hasAnimationLoop)
                {
                    this._spineAnimController.PlayAnimation("loop",loop, 0, 0);

                }

            }
            
        }

        public virtual void SetExtraMoveBehaviour(BulletMoveBahaviour behaviour)
        {
            // The stored behaviour is started when the bullet enters state 2 and updated on every
            // UpdateBullet. OnDestroy clears it.
            this._bulletMoveBehaviour = behaviour;
        }


        #region 获取子弹行为编辑对象

        protected virtual void AddBulletBehaviour(BulletInfo bulletInfo)
        {

        }

        /// <summary>
        /// 初始化非常规数据
        /// </summary>
        /// <param name="bulletInfo">子弹数据</param>
        protected virtual void InitUnusualData(BulletInfo bulletInfo)
        {
            // Splits the table speed into X and Y components from the Z rotation in degrees, where
            // 0.017453292 is pi/180. Facing left (DirX -1) adds pi, which reverses the velocity.
            // Example: speed 10 at rotation 30 gives SpeedX 8.66 and SpeedY 5; with DirX -1 the
            // angle is 210 degrees, giving -8.66 and -5.
            bulletInfo.Speed = bulletInfo.bulletData.speed;

            //计算水平和高度速度的值
            float angle = 0.017453292f * bulletInfo.rotationVec.z;

            if (bulletInfo.DirX == -1)
                angle += 3.1415926f;

            bulletInfo.SpeedX = bulletInfo.Speed * Mathf.Cos(angle);
            bulletInfo.SpeedY = bulletInfo.Speed * Mathf.Sin(angle);
            bulletInfo.SpeedZ = bulletInfo.SpeedZ;

            // Mirrors horizontally by negating scale X and storing it back in bulletInfo, from
            // where Init applies it to the transform.
            if (bulletInfo.DirX == -1)
            {
                Vector3 scale = bulletInfo.scaleVec; //获取子弹的缩放
                scale.x *= -1;
                bulletInfo.SetScale(scale.x, scale.y, scale.z);
            }
        }

        protected virtual BulletBehaviour GetBulletBehaviour()
        {
            // Reuses a BulletBehaviour already on the display or adds one. It is virtual so that a
            // derived bullet can supply its own component.
            GameObject displayObject = this.DisplayObject;
            BulletBehaviour bulletBehaviour = displayObject.GetComponent<BulletBehaviour>();
            if (bulletBehaviour == null)
                bulletBehaviour = displayObject.AddComponent<BulletBehaviour>();


            return bulletBehaviour;
        }

        /// <summary>
        /// 设置子弹显示数据
        /// </summary>
        /// <param name="dir">方向</param>
        /// <param name="pos">位置</param>
        /// <param name="rota">旋转值</param>
        /// <param name="scale">缩放值</param>
        public virtual void SetDisplayData(int dir, Vector3 pos, Vector3 rota, Vector3 scale, Vector4 speed)
        {
            // Writes only the logical view and the speeds; the transform catches up on the next
            // ShowDisplayState. A dir of 0 or less mirrors the X scale. The speed vector carries
            // the components in x, y and z and the overall speed in w.
            bulletView.X = pos.x;
            bulletView.Y = pos.y;
            bulletView.Z = pos.z;
            bulletView.RotationX = rota.x;
            bulletView.RotationY = rota.y;
            bulletView.RotationZ = rota.z;

            bulletView.ScaleX = dir > 0 ? scale.x : -scale.x;
            bulletView.ScaleY = scale.y;
            bulletView.ScaleZ = scale.z;

            bulletInfo.Speed = speed.w;
            bulletInfo.SpeedX = speed.x;
            bulletInfo.SpeedY = speed.y;
            bulletInfo.SpeedZ = speed.z;
        }


        public virtual float LimitRotation(float rota)
        {
            // Folds an angle into the half turn from -90 to 90, so 120 becomes -60 and -135
            // becomes 45. It then keeps the sign and removes one full turn from any magnitude
            // above 360. For example, 600 folds to 420 and then to 60, and -600 ends at -60.
            if (rota > 90)
            {
                rota -= 180;
            }
            else if (rota < -90)
            {
                rota += 180;
            }

            float tempValue = Math.Abs(rota);

            int value = (int)(tempValue / rota);

            if (tempValue > 360)
                rota = value * (tempValue - 360);

            return rota;
        }

        public virtual void Fly(float _flyTime)
        {

        }

        #endregion

        #region 子弹的设定

        /// <summary>
        /// 设置子弹旋转
        /// </summary>
        /// <param name="rota">旋转值</param>
        public virtual void SetRotation(float rota)
        {
            // rotaZOffset comes from MoveZ, so vertical movement tilts the sprite on top of the
            // requested angle.
            bulletView.RotationZ = rota + rotaZOffset;
        }

        public static float FixZ(float y)
        {
            // Converts a screen Y offset into battlefield depth from the scene's floor tilt: z = y
            // / tan(90 - FloorRotation), with the angle turned into radians for Mathf.Tan. FixY is
            // the inverse, multiplying by the same tangent, so FixY(FixZ(y)) gives back y whenever
            // the tangent is not zero.
            float z = y / Mathf.Tan((90 - SceneEditorData.FloorRotation) * MathTool.DEGTORAD);
            return z;
        }

        public static float FixY(float deltaZ)
        {
            // MoveZ uses this to turn a depth step into the matching screen Y step.
            float y = deltaZ * Mathf.Tan((90 - SceneEditorData.FloorRotation) * MathTool.DEGTORAD);
            return y;
        }

        public virtual void Attack(Combatant targetUnit)
        {
            // Scales power by how close the target is to the bullet horizontally. maxDis is the
            // bullet's larger distance to either collider edge plus half the target's width, and
            // the ratio falls linearly from 1 at zero distance. Example: bullet x 0, collider x
            // -2..2 and a target half-width of 1 give maxDis 3; a target at x 1.5 gives ratio 0.5,
            // so MinPower 0.5 and MaxPower 1.5 yield 1.0. The ratio is not clamped, so a farther
            // target gives less than MinPower.
            if (!ChangePowerByDistance)
                return;
            var xMin = base.gameObject.collider2D.bounds.min.x;//显示对象的中心到左边界的值
            var xMax = base.gameObject.collider2D.bounds.max.x;//显示对象的中心到右边界的值
            var halfBoundWidth = targetUnit.physicalBehaviour.BoundsSize.x/2;//敌方半身宽度
            var maxDis = Mathf.Max(Mathf.Abs(DisplayObject.transform.localPosition.x - xMax), Mathf.Abs(DisplayObject.transform.localPosition.x - xMin)) + halfBoundWidth;
            
            var targetX = targetUnit.GetPosition().x;
            var dis = Mathf.Abs(targetX - DisplayObject.transform.transform.localPosition.x);
            var ratio = 1 - dis/maxDis;
            _powerByDistance = MinPower + ratio*(MaxPower - MinPower);
        }

        public virtual bool CheckTest(Combatant comba)
        {
            // Decides whether this bullet may affect a combatant. A combatant without a positive
            // roleID always passes. Otherwise the role data is fetched through the channel, and a
            // levitating role (levitateHeight above 0) is excluded unless the bullet's
            // testLevitateUnit flag is not zero.
            if (comba.info.roleID <= 0)
            {
                return true;
            }

            RoleData roleData = Channel.PostCommand("getSystemData", 58, comba.info.roleID) as RoleData;

            if (roleData.levitateHeight > 0 && bulletInfo.LocalFileData.testLevitateUnit == 0)
            {
                return false;
            }

            return true;
        }

        public virtual void Disapper()
        {
            // Returns while the script still has a function running, so UpdateBullet tries again
            // each frame while IsDead stays true. It also waits out state 3 so the end animation
            // can finish.
            if (_script.HasFunctionRunning)
                return;
            if (!_dispapperd && _state != 3)
            {
                _dispapperd = true;
                if (destroyBullet != null)
                    destroyBullet(this);
                if (this.OnDestroyAction != null)
                    this.OnDestroyAction.Invoke();
                // Cleared after the call so that a later Init does not inherit an old disposer
                // when it creates no ground sign.
                this.OnDestroyAction = null;

                this._script.ClearOwner();
                // Moving to 10 makes the next Init's SetState(1) or SetState(2) differ from the
                // current state, so it takes effect.
                SetState(10);
            }
        }

        /// <summary>
        /// 显示对象可见时的回调
        /// </summary>
        void OnBecameVisible()
        {
        }
        /// <summary>
        /// 显示对象不可见回调
        /// </summary>
        void OnBecameInvisible()
        {
            // Unity calls this once no camera sees a renderer on this object. An off-screen bullet
            // dies only when the table enabled it.
            if (dispearOnBecameInvisible)
            {
                this.IsDead = true;
            }
        }
        #endregion

        #region 子弹运动设置

        /// <summary>
        /// 子弹运动更新
        /// </summary>
        public virtual void UpdateBullet(float _flyTime)
        {
            

            // The order matters. Sorting and move behaviour update the view, MoveZ adds depth and
            // tilt, Fly gives derived bullets a turn, and only then does ShowDisplayState push the
            // view to the transform. In state 4 all of this is skipped, but the script still
            // updates and Disapper is still attempted.
            if (this._state != 4)
            {
                this.UpdateSortingOrder();

                UpdateBulletMove(_flyTime);

                this.MoveZ(_flyTime);

                Fly(_flyTime);

                ShowDisplayState();


                // A LifeTime of 0 or less never expires. With steps of 0.25 and LifeTime 0.5, the
                // bullet dies on the second frame. The timer is never checked while it equals the
                // step: with LifeTime 0.1 and a first step of 0.2 it is skipped, and death comes
                // on the next frame at 0.4.
                if (this.LifeTime > 0)
                {
                    this._lifeTimer += _flyTime;
                    if (this._lifeTimer != _flyTime && this._lifeTimer >= this.LifeTime && !IsDead)
                        this.IsDead = true;


                }
            }
            this._script.Update(_flyTime);
            
            // Death set during this frame, whether by lifetime, by going off screen or by losing
            // the followed combatant, is handled straight away.
            if (IsDead)
            {
                Disapper();
            }


        }

        protected virtual void UpdateBulletMove(float deltaTime)
        {
            if (_bulletMoveBehaviour != null)
            {
                _bulletMoveBehaviour.UpdateMove(deltaTime);
            }
        }

        protected virtual void UpdateSortingOrder()
        {
            var s = DisplayObject;
            float foorY = this.bulletInfo.FloorY;
            // The sorting order follows the floor line. A floorY of 1.234 gives -123 plus
            // EffectSortingOrder, so bullets lower on the screen draw in front. The int cast
            // truncates toward zero.
            this.sortingOrder = -(int)(foorY * 100) + this.EffectSortingOrder;
            VisitHelper.visitAllCom <Renderer>(s, (Renderer gob) => { gob.sortingOrder = this.sortingOrder; });
        }

        /// <summary>
        /// 更新子弹的位置和旋转方向
        /// </summary>
        public virtual void ShowDisplayState()
        {
            GameObject displayObjectTemp = this.DisplayObject;
            Combatant combatant = bulletInfo.Combatant;
            var transform = displayObjectTemp.transform;

            // A following bullet with speed 0 is held to its combatant. The gap between view and
            // transform, which is the movement made this frame but not yet shown, is added to the
            // combatant's position plus the info's offset, and Z is copied from the combatant. A
            // following bullet with a non-zero speed is not moved here.
            if (bulletInfo.followCombatant)
            {
                if (combatant != null && combatant.roleProxy != null && !combatant.roleProxy.isDead)
                {
                    if (bulletInfo.Speed == 0)
                    {
                        float deltaX = (this.bulletView.X - transform.position.x);
                        float deltaY = (this.bulletView.Y - transform.position.y);
                        this.bulletView.X = combatant.GetPosition().x + this.bulletInfo.offsetPostionVec.x + deltaX;
                        this.bulletView.Y = combatant.GetPosition().y + this.bulletInfo.offsetPostionVec.y + deltaY;
                        this.bulletView.Z = combatant.GetPosition().z;
                    }
                }else
                {
                    // The combatant is missing, has no proxy or is dead. The bullet dies, and the
                    // transform is not updated this frame.
                    IsDead = true;
                    return;
                }

            }

            // The view is written to the transform every frame, so the view's position and
            // rotation are the values to change, not the transform's.
            displayObjectTemp.transform.position = new Vector3( this.bulletView.X, this.bulletView.Y, this.bulletView.Z);
            displayObjectTemp.transform.rotation = Quaternion.Euler(new Vector3(this.bulletView.RotationX, this.bulletView.RotationY, this.bulletView.RotationZ));
        }

        #endregion

        public virtual void MoveZ(float _flyTime)
        {
            // Moves the bullet in depth by SpeedZ times the step. It shifts both the view Y and
            // the info's floorY by the matching screen offset, so the sorting order follows the
            // bullet.
            if (bulletInfo.SpeedZ == 0)
                return;

            float vertDistance = bulletInfo.SpeedZ * _flyTime;
            this.bulletView.Z += vertDistance;

            float addY = FixY(vertDistance);
            this.bulletView.Y += addY;
            bulletInfo.floorY += addY;

            //这是为了让子弹上下移动的时候不要偏移太多
            rotaZOffset = (float)Math.Atan2(addY * 70, bulletInfo.SpeedX) * Mathf.Rad2Deg;
        }


        protected virtual void OnDestroy()
        {
            // Unity calls this when the object is destroyed. It disposes of the script,
            // unsubscribes from the spine controller and releases references, including the
            // BulletInfo. It then removes the ObjectCounter entry that the constructor added.
            if (this._script != null)
            {
                this._script.Destroy();
                this._script = null;
            }

            if (_spineAnimController != null)
            {
                _spineAnimController.OnAnimationCompleted -= _spineAnimController_OnAnimationCompleted;
            }

            this._bulletBehaviour = null;
            this._bulletMoveBehaviour = null;

            this.OnDestroyAction = null;
            this.Channel = null;

            bulletView.Destroy();
            bulletView = null;
            if(bulletInfo != null)
            {
                bulletInfo.Destroy();
                this._bulletInfo = null;
            }
            this.destroyBullet = null;
            DisplayObject = null;

            ObjectCounter.RemoveObjectNum(typeof(BaseBullet));
        }

    }



    /// <summary>
    /// Launch description of one bullet. It holds table data, skill or weapon power, the combatant,
    /// camp, direction and transform values, plus settings parsed from the table's delimited
    /// strings.
    /// </summary>
    public class BulletInfo
    {


        private BulletData _localFileData;
        private string[] _shootEffectIds;
        public bool isShootEffectGroup;
        public ClusterBulletData clusterBulletData;
        public bool followCombatant;
        public HitMovement hitMovement;
        public ScreenShakeData screenShake;
        public ScreenShakeData shakeOnCreate;
        public ScreenFlashData screenFlash;
        public float feedBack_vx;
        public float feedBack_time;
        public int damageType = 1;
        public int power;
        public float ratioDamage;
        public float extraDamage;
        Vector3 _postionVec;
        Vector3 _rotationVec = Vector3.zero;
        Vector3 _scaleVec = Vector3.one;
        Vector3 _offsetPostionVec;
        float _speed;
        public bool showShootFire = true;
        private GameObject _roleGameObject;
        private int _bulletId;
        public float floorY;
        private Combatant _combatant;

        public float pz;
        public int camp;
        public int defaultCamp;

        public CombatantProperty combatantProperty;

        public GroundSingData groundSignData;
        protected float _heightFromFloor;
        protected bool _showGroundSign = true;
        protected List<BuffStruct> _buffList = new List<BuffStruct>();
        protected float[] _hitPauseArr;
        public BulletInfo(CommandChannel channel, Combatant combatant, BulletData bulletData, SkillData skillData, OtakuWeaponInfo weaponInfo = null)
        {
            // The order matters. Combatant is set before position and scale are reset, and its
            // setter calls Init2 to fill camp, direction, sortingOrder and floorY, none of which
            // the resets below touch.
            this.Channel = channel;
            this.skillData = skillData;
            this.WeaponInfo = weaponInfo;

            // These fill the integer fields. The Power and DamageType properties are set
            // separately below.
            if (skillData != null)
            {
                this.damageType = skillData.damageType;
                this.power = skillData.power;
            }

            this.Combatant = combatant;

            this.bulletData = this._localFileData = bulletData;
            this.BulletId = bulletData.id;


            this._speed = bulletData.speed;

            // A weaponInfo takes precedence over skillData. Weapon power is multiplied by
            // powerRatio as it stands, while skill power treats powerRatio as a percentage: skill
            // power 200 with powerRatio 50 gives 100, and weapon power 30 with powerRatio 2 gives
            // 60.
            if (weaponInfo != null)
            {
                this.Power = weaponInfo.Power * this._localFileData.powerRatio;
                this.DamageType = weaponInfo.localFileData.damageType;
                this.HitRecoverPowerPhysical = weaponInfo.localFileData.hitPowerPhysical;
                this.HitRecoverPowerEnergy = weaponInfo.localFileData.hitPowerEnergy;
            }
            else if (skillData != null)
            {
                this.Power = skillData.power * this._localFileData.powerRatio / 100f;
                this.DamageType = skillData.damageType;
                this.HitRecoverPowerPhysical = skillData.hitPowerPhysical;
                this.HitRecoverPowerEnergy = skillData.hitPowerEnergy;
            }



            // These set the same defaults as the field initialisers: origin, no rotation and unit
            // scale.
            this._postionVec = new Vector3(0F, 0F, 0F);
            this._offsetPostionVec = Vector3.zero;
            this._rotationVec = new Vector3(0F, 0F, 0F);
            this._scaleVec = new Vector3(1F, 1F, 1F);

            EffectData effectData = channel.PostCommand("getSystemData", 18, bulletData.flyState) as EffectData;

            // The scale of the effect data looked up for the bullet's flyState sets the starting
            // scale, so an effect scale of 1.5 gives 1.5 on all axes.
            Vector3 tempScaleVec = this._scaleVec * effectData.scale;
            this.SetScale(tempScaleVec.x, tempScaleVec.y, tempScaleVec.z);

            this.ParseLocalfileData();

            // A positive buffID adds the bullet's own buff to the list.
            if (_localFileData.buffID > 0)
            {
                _buffList.Add(new BuffStruct(_localFileData.buffID, _localFileData.buffRatio,_localFileData.buffDuration));
            }

        }

        public string[] shootEffectIds
        {
            get { return this._shootEffectIds; }
        }
        public int shootEffectId
        {
            // Picks one of the parsed IDs at random each time it is read. Random.Range with ints
            // excludes the upper bound, so each index from 0 to Length-1 can come up.
            get { return System.Convert.ToInt32(shootEffectIds[UnityEngine.Random.Range(0, shootEffectIds.Length)]); }
        }


         /// <summary>
        /// X轴速度
        /// </summary>
        /// <value>The speed X.</value>
        public float SpeedX { get; set; }
        /// <summary>
        /// Y轴速度
        /// </summary>
        /// <value>The speed Y.</value>
        public float SpeedY { get; set; }
        /// <summary>
        /// Z轴速度
        /// 子弹Y值转换成游戏逻辑需要Z值
        /// </summary>
        /// <value>The speed Z.</value>
        public float SpeedZ { get; set; }
        /// <summary>
        /// 威力
        /// </summary>
        /// <value>The power.</value>
        public float Power { get; set; }
        public int DamageType { get; set; }

        /// <summary>
        /// 被击时物理能量恢复量
        /// </summary>
        /// <value>The power.</value>
        public float HitRecoverPowerPhysical { get; set; }

        /// <summary>
        /// 被击时psi能量恢复量
        /// </summary>
        /// <value>The power.</value>
        public float HitRecoverPowerEnergy { get; set; }


        public Combatant Combatant
        {
            get
            {
                return this._combatant;
            }

            set
            {
                // Besides storing the combatant, this copies its display object and properties.
                // When the combatant has a roleProxy, it also calls Init2 with its camp,
                // direction, sorting order and depth. A null value only clears the reference.
                this._combatant = value;
                if (this._combatant != null)
                {
                    this.roleGameObject = this._combatant.GetDisplay();
                    this.combatantProperty = this._combatant.combatantProperty;
                    if (this._combatant.roleProxy != null)
                        this.Init2(this._combatant.roleProxy.camp, _combatant.dirX, _combatant.info.sortingOrder,
                            _combatant.roleProxy.pz);
                }
            }
        }

        public CommandChannel Channel { get; set; }


        /// <summary>
        /// 技能数据
        /// </summary>
        /// <value>The skill data.</value>
        public SkillData skillData { get; set; }

        /// <summary>
        /// 子弹数据
        /// </summary>
        /// <value>The bullet data.</value>
        public BulletData bulletData { get; set; }
        public BulletData LocalFileData { get { return _localFileData; } }

        /// <summary>
        /// 开始延迟时间
        /// </summary>
        /// <value>The start delay time.</value>
        public float StartDelayTime
        {
            get
            {
                return _localFileData.startDelay;
            }
        }

        public float HeightFromFloor {
            get { return _heightFromFloor; }
        }

        public List<BuffStruct> buffList { get { return _buffList; } }

        public void CloneBuffList(BulletInfo targetInfo)
        {
            // Replaces the list with the target's buffs and appends this bullet's own table buff.
            // If the target list already holds the same buff, it ends up there twice.
            _buffList.Clear();
            _buffList.AddRange(targetInfo.buffList);
            if (_localFileData.buffID > 0)
            {
                _buffList.Add(new BuffStruct(_localFileData.buffID, _localFileData.buffRatio, _localFileData.buffDuration));
            }
        }

        public void Init2(int defaultCamp,int dirX,int sortingOrder,float floorY)
        {
            // camp and defaultCamp start out equal. floorY is the depth the caller passes in,
            // which is the roleProxy's pz when the call comes from the Combatant setter.
            this.sortingOrder = sortingOrder;
            this.floorY = floorY;
            this.camp = this.defaultCamp = defaultCamp;
            DirX = dirX;
        }

        private void ParseLocalfileData()
        {
            if (_localFileData == null)
            {
                Debug.Log("数据为空了!!");
            }

            // The shoot effect IDs are split on the separators passed to GameTools. An '&'
            // anywhere in the string marks them as a group.
            this._shootEffectIds = GameTools.GetStringArrayBySeparator(this._localFileData.shootEffectId, "|&");
            this.isShootEffectGroup = this._localFileData.shootEffectId.IndexOf("&") >= 0;

            //多个弹射型子弹
            if (this._localFileData.clusterBullet == string.Empty)
            {
                this.clusterBulletData = null;
            }
            else
            {

                // The cluster format is 'id|count' or 'id|count|angle'. For example, '3001|5'
                // gives five bullets of ID 3001 at the default angle of 60. Fewer than two fields
                // leave clusterBulletData unset.
                String[] BulletLocalFileData = this._localFileData.clusterBullet.Split(new char[] {'|'});
               
                if (BulletLocalFileData.Length >= 2)
                {

                    this.clusterBulletData = new ClusterBulletData();

                    this.clusterBulletData.BulletID = Convert.ToInt32(BulletLocalFileData[0]);
                    this.clusterBulletData.BulletCount = Convert.ToInt32(BulletLocalFileData[1]);

                    if (BulletLocalFileData.Length == 2)
                    {
                        this.clusterBulletData.Angle = 60;
                    }
                    else
                    {
                        this.clusterBulletData.Angle = Convert.ToSingle(BulletLocalFileData[2], CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    BulletLocalFileData = null;
                }
            }

            //跟随类型
            this.followCombatant = this._localFileData.followCombatant != 0;
            //击飞效果
            if (this._localFileData.hitMovement == string.Empty)
            {
                this.hitMovement = null;
            }
            else
            {

                // hitMovement is 'speedX|speedY', with an optional third field for the move time.
                // The time defaults to 0.2 when that field is missing or empty.
                String[] tempHitMovement = _localFileData.hitMovement.Split(new char[]{'|'});
                this.hitMovement = new HitMovement();
                this.hitMovement.Speed= new Vector2();
                this.hitMovement.Speed.x = Convert.ToSingle(tempHitMovement[0], CultureInfo.InvariantCulture);
                this.hitMovement.Speed.y = Convert.ToSingle(tempHitMovement[1], CultureInfo.InvariantCulture);

                if (tempHitMovement.Length == 2 || tempHitMovement[2] == string.Empty)
                {
                    this.hitMovement.MoveTime = 0.2f;
                }
                else
                {
                    this.hitMovement.MoveTime = Convert.ToSingle(tempHitMovement[2], CultureInfo.InvariantCulture);
                }
            }
            //屏幕抖动
            if (this._localFileData.screenShake == string.Empty)
            {
                this.screenShake = null;
            }
            else
            {

                // Shake strings are split on '|' and read by ScreenShakeData.Init. The on-create
                // shake below is parsed the same way.
                String[] tempScreenShake = this._localFileData.screenShake.Split(new char[]{'|'});
                this.screenShake = new ScreenShakeData();
                this.screenShake.Init(tempScreenShake);
            }
            //发射时屏幕抖动
            if (this._localFileData.shakeOnCreat == string.Empty)
            {
                this.shakeOnCreate = null;
            }
            else
            {

                String[] tempScreenShake = this._localFileData.shakeOnCreat.Split(new char[] {'|'});
                this.shakeOnCreate = new ScreenShakeData();
                this.shakeOnCreate.Init(tempScreenShake);
            }
            //屏幕闪光
            if (this._localFileData.screenFlash == string.Empty)
            {
                this.screenFlash = null;
            }
            else
            {

                // The flash format is five pipe-separated numbers: red, green, blue, frequency and
                // time. Alpha keeps the 0 of a parameterless Color.
                String[] tempScreenFlash = this._localFileData.screenFlash.ToString().Split(new char[] {'|'});
                this.screenFlash = new ScreenFlashData();
                this.screenFlash.Color = new UnityEngine.Color();
                this.screenFlash.Color.r = Convert.ToSingle(tempScreenFlash[0], CultureInfo.InvariantCulture);
                this.screenFlash.Color.g = Convert.ToSingle(tempScreenFlash[1], CultureInfo.InvariantCulture);
                this.screenFlash.Color.b = Convert.ToSingle(tempScreenFlash[2], CultureInfo.InvariantCulture);

                this.screenFlash.Frequency = Convert.ToSingle( tempScreenFlash[3], CultureInfo.InvariantCulture );
                this.screenFlash.Time = Convert.ToSingle( tempScreenFlash[4], CultureInfo.InvariantCulture );
            }

            //击退效果
            string feedBack = this._localFileData.feedBack;
            // Knockback is 'vx|time', or just 'vx' with a time of 0.2. The speed is negated, so
            // '3|0.5' gives feedBack_vx -3 and feedBack_time 0.5. An empty string leaves both at
            // 0.
            if (feedBack.IndexOf('|') > -1)
            {
                string[] tempFeedBack = feedBack.Split(new char[]{'|'});
                this.feedBack_vx = Convert.ToSingle(tempFeedBack[0], CultureInfo.InvariantCulture)*-1;
                this.feedBack_time = Convert.ToSingle(tempFeedBack[1], CultureInfo.InvariantCulture);
            }
            else if (feedBack != string.Empty)
            {
                this.feedBack_vx = Convert.ToSingle(feedBack, CultureInfo.InvariantCulture)*-1;
                this.feedBack_time = 0.2f;
            }

            //拼接数据
            this.extraDamage = Convert.ToSingle(_localFileData.extraDamage);
            this.ratioDamage = Convert.ToSingle(_localFileData.ratioDamage);
            // ratioDamage is stored as a fraction, so 25 becomes 0.25.
            if (ratioDamage != 0)
            {
                ratioDamage = ratioDamage/100f;
            }


            //击中顿帧
            string str = _localFileData.hitPause;
            // hitPause is a pipe-separated list of floats. When it is empty, HitPauseList stays
            // null.
            if (!string.IsNullOrEmpty(str))
            {
                var temp = str.Split(new char[]{'|'});
                _hitPauseArr = new float[temp.Length];
                for (var i = 0; i < temp.Length; i++)
                {
                    _hitPauseArr[i] = float.Parse(temp[i], CultureInfo.InvariantCulture);
                }
            }
            
        }

        public float[] HitPauseList { get { return _hitPauseArr; } }

        public Vector3 postionVec
        {
            get { return this._postionVec; }
        }

        public Vector3 offsetPostionVec
        {
            get { return this._offsetPostionVec; }
        }

        public Vector3 rotationVec
        {
            get { return this._rotationVec; }
        }

        public Vector3 scaleVec
        {
            get { return this._scaleVec; }
        }

        /// <summary>
        /// 子弹重力加速度
        /// </summary>
        /// <returns>The gravity.</returns>
        public float Gravity
        {
            get { return this._localFileData.gravity; }
        }

        /// <summary>
        /// see floorY
        /// </summary>
        /// <value>The floor Y.</value>
        public float FloorY
        {
            get { return this.floorY; }
        }


        public bool ShowGroundSign
        {
            get { return this._showGroundSign; }
            set { this._showGroundSign = value; }
        }

        /// <summary>
        /// 移动速度
        /// </summary>
        /// <returns>The speed.</returns>
        public float Speed
        {
            get { return this._speed; }

            set { this._speed = value; }
        }

        /// <summary>
        /// 子弹ID
        /// </summary>
        /// <returns>The bullet I.</returns>
        public int BulletId
        {
            get { return this._bulletId; }
            set { this._bulletId = value; }
        }

        public int sortingOrder { get; set; }

        #region SetMethod

        public void SetPosition(float x, float y, float z)
        {

            // Also sets pz to y and records the launch height above the floor, so floorY must be
            // set first by Init2 or the Combatant setter. y 2.5 with floorY 1 gives
            // HeightFromFloor 1.5, which BaseBullet.pz subtracts from the view Y.
            this._postionVec.x = x;
            this._postionVec.y = y;
            this.pz = y;
            this._postionVec.z = z;
            _heightFromFloor = y - floorY;


        }

        public void SetOffsetPosition(float x, float y, float z)
        {
            this._offsetPostionVec.x = x;
            this._offsetPostionVec.y = y;
            this._offsetPostionVec.z = z;

        }

        public void SetRotation(float x, float y, float z)
        {
            this._rotationVec.x = x;
            this._rotationVec.y = y;
            this._rotationVec.z = z;
        }

        public void SetScale(float x, float y, float z)
        {

            this._scaleVec.x = x;
            this._scaleVec.y = y;
            this._scaleVec.z = z;
        }

        public GameObject roleGameObject
        {
            get
            {
               
                return this._roleGameObject;
            }
            set
            {
                this._roleGameObject = value;
            }
        }

        public int DirX { get; set; }

        #endregion

        /// <summary>
        /// 炮台信息
        /// </summary>
        /// <value>The cannon info.</value>
        public OtakuWeaponInfo WeaponInfo { get; set; }

        public BulletInfo Clone()
        {
            // Rebuilds from the same sources, which reruns table parsing and the effect scale
            // lookup. Position, rotation, scale and buffs are then copied over.
            var bulletInfo = new BulletInfo(this.Channel, this._combatant, this.bulletData, this.skillData, this.WeaponInfo);
            // Without a combatant, Init2 takes defaultCamp, direction, sorting order and floorY
            // from this info. It runs before SetPosition, so the height is measured against the
            // copied floorY. With a combatant, those values come from the combatant's current
            // state instead.
            if (this._combatant == null)
            {
                bulletInfo.Init2(defaultCamp, DirX, sortingOrder, this.floorY);
            }

            bulletInfo.SetPosition(this._postionVec.x, this._postionVec.y, this._postionVec.z);
            bulletInfo.SetRotation(this._rotationVec.x, this._rotationVec.y, this._rotationVec.z);
            bulletInfo.SetScale(this._scaleVec.x, this._scaleVec.y, this._scaleVec.z);
            bulletInfo._buffList.Clear();
            bulletInfo._buffList.AddRange(this._buffList);


            return bulletInfo;
        }


        public void Destroy()
        {
            // Drops references to shared data and parsed settings. Values such as speeds, position
            // and the buff list remain.
            _roleGameObject = null;
            _combatant = null;
            Channel = null;
            skillData = null;
            WeaponInfo = null;
            _localFileData = null;
            bulletData = null;

            combatantProperty = null;

            groundSignData = null;
            clusterBulletData = null;
            hitMovement = null;
            screenShake = null;
            shakeOnCreate = null;
            screenFlash = null;
        }
    }

    /// <summary>
    /// Flash settings parsed from the table: the colour components, frequency and time.
    /// </summary>
    public class ScreenFlashData
    {
        public UnityEngine.Color Color;
        public float Frequency;
    public float Time;
            

        public ScreenFlashData()
        {
        }

        public ScreenFlashData Clone()
        {
            // Copies field by field. Color is a struct, so the clone holds its own colour value.
            var data = new ScreenFlashData()
            {
                Color = this.Color,
                Frequency = this.Frequency,
                Time = this.Time,
            };

            return data;
        }
    }
}
