/*
 * Creates, tracks, updates and recycles bullets for a battle, keeping one BulletPool per bullet id
 * and a list of live bullets. A CommandChannel must first be supplied through Init. The fire and
 * create methods then look up bullet and effect data over that channel, build a BulletInfo, and
 * pass it to AddSingleBullet, which takes a pooled object, initialises it and adds it to the live
 * list. UpdateBullets is driven from outside each tick: it advances every live bullet, then
 * returns finished ones to their pools. AddCloseCombatBullet takes its own path, fitting a pooled
 * bullet with a polygon trigger built from given points.
 */
using data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.gameSystem.bullet
{
    public class ReuseBulletFactory : MonoBehaviour
    {
        /// <summary>
        /// Prefix for the display object name of close combat bullets; the id is appended, so
        /// bullet id 42 gives "bullet42".
        /// </summary>
        public const string BulletPrefix = "bullet";

        /// <summary>
        /// Set by Init; every data lookup, pool creation and pause check goes through it, so Init
        /// has to run before any other instance method.
        /// </summary>
        protected CommandChannel _channel;
        /// <summary>
        /// Pools keyed by bullet id are created lazily the first time an id is used. Recycling
        /// looks the pool up again by the bullet's own BulletId.
        /// </summary>
        protected Dictionary<int, BulletPool> _bulletPools = new Dictionary<int, BulletPool>();
        protected List<BaseBullet> bulletList = new List<BaseBullet>(); //存活的子弹列表

        /// <summary>
        /// Scratch vector reused by FireOnBone to hold the spawn point before it is copied into the
        /// BulletInfo.
        /// </summary>
        private Vector3 bulletPos = Vector3.zero;
        private Vector3 bulletRotation = Vector3.zero;
        private Vector3 bulletScale = Vector3.one;

        /// <summary>
        /// Asks the channel's handler for the factory; the as cast yields null if the reply is not
        /// a ReuseBulletFactory.
        /// </summary>
        public static ReuseBulletFactory GetReuseBulletFactory(CommandChannel channel)
        {
            return channel.PostCommand(BattleFieldCommandConst.GET_BULLET_FACTORY) as ReuseBulletFactory;
        }

        /// <summary>
        /// Same lookup pattern for the container object, giving null when the reply is not a
        /// GameObject.
        /// </summary>
        public static GameObject GetBulletContainer(CommandChannel channel)
        {
            return channel.PostCommand(BattleFieldCommandConst.GET_BULLET_CONTAINER) as GameObject;
        }

        public void Init(CommandChannel channel)
        {
            _channel = channel;
        }

        /// <summary>
        /// Direct dictionary indexing, so an id with no pool yet throws KeyNotFoundException rather
        /// than creating one.
        /// </summary>
        private BulletPool GetPool(int id)
        {
            return _bulletPools[id];
        }

        /// <summary>
        /// 根据骨骼位置和旋转发射子弹
        /// </summary>
        /// <param name="bulletID"></param>
        /// <param name="bone"></param>
        public BaseBullet FireOnBone(int bulletID, Spine.Bone bone, RoleProxy roleProxy,
            SkillData skillData = null, OtakuWeaponInfo weaponInfo = null, Spine.Bone shellBone = null,
            ClusterBulletData clusterData = null, BuffStruct buffStruct = null)
        {
            // A missing bone is treated as fatal, since every position and rotation below is
            // derived from it.
            if (bone == null)
            {
                throw new System.Exception("发射点骨骼未找到");
            }

            var combatant = roleProxy.combatant;

            //从excel读取子弹数据
            BulletData bulletData = _channel.PostCommand("getSystemData", 7, bulletID) as BulletData;

            if (bulletData == null)
            {
                Debug.LogError("没有找到子弹:" + bulletID + " 的子弹数据!请检查Excel表格。");
            }

            //要返回的子弹
            BulletInfo bulletInfo = new BulletInfo(_channel, roleProxy.combatant, bulletData, skillData, weaponInfo);
            if (buffStruct != null)
            {
                bulletInfo.buffList.Add(buffStruct);
            }
            // The spawn point is the combatant position plus the bone's world coordinates, with
            // both bone axes scaled by the display's y scale. The rotation is the bone's world
            // angle multiplied by the bullet's DirX.
            Vector3 position = combatant.GetPosition();

            Vector3 bulletScaleVec = combatant.GetDisplay().transform.localScale;
            Vector3 bulletRotation = new Vector3(0, 0, bone.WorldRotation * bulletInfo.DirX);
            Vector3 hitBoxOffset = new Vector3(bone.WorldX * bulletScaleVec.y, bone.WorldY * bulletScaleVec.y, 0);

            // NaN bone coordinates are replaced by 0, so the bullet spawns at the combatant
            // position instead of at NaN.
            if (float.IsNaN(hitBoxOffset.x))
            {
                hitBoxOffset.x = 0;
            }

            if (float.IsNaN(hitBoxOffset.y))
            {
                hitBoxOffset.y = 0;
            }


            bulletPos.Set(position.x + hitBoxOffset.x, position.y + hitBoxOffset.y, position.z);
            bulletInfo.SetOffsetPosition(hitBoxOffset.x, hitBoxOffset.y, hitBoxOffset.z);
            //设定子弹坐标 
            var shift = UnityEngine.Random.Range(-bulletData.randomShift / 2, bulletData.randomShift / 2);
            // Only the spawn Y is jittered: shift is drawn uniformly from plus or minus half of
            // randomShift, so randomShift 0.4 gives a value between -0.2 and 0.2. The stored
            // offset keeps the unjittered bone offset.
            bulletInfo.SetPosition(bulletPos.x, bulletPos.y + shift, bulletPos.z);

            //重力炸弹的特殊处理，出手角度需要调整。
            if (bulletData.type == 5 || bulletData.type == 9)
            {
                // Only types 5 and 9 keep the bone angle; every other bullet starts with zero
                // rotation.
                bulletInfo.SetRotation(0, 0, bulletRotation.z);
            }
            else
            {
                bulletInfo.SetRotation(0, 0, 0);
            }


            //发射点特效
            Vector3 shootEffectMove = Vector3.zero;
            if (bulletData.type == 9)
            {
                // For type 9 the bone rotation vector is passed as the muzzle effect's second
                // vector argument; for every other type that argument stays zero.
                shootEffectMove = bulletRotation;
            }
            Vector3 effectScale = Vector3.one;
            // Muzzle effects are mirrored on x when the shooter faces left.
            if (roleProxy.dirX == -1)
            {
                effectScale.x *= -1;
            }

            var effManager = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
            // Effects spawned for monster shooters are created with slowEnabled true.
            var slowEnabled = bulletInfo.Combatant.info.combatantType == CombatantType.MONSTER;
            // Muzzle fire is shown once per BulletInfo. Either the single shootEffectId or each id
            // string in shootEffectIds, converted with Convert.ToInt32, is spawned. The flag is
            // then cleared before any cluster clones are made.
            if (bulletInfo.showShootFire)
            {
                int id;
                if (!bulletInfo.isShootEffectGroup)
                {
                    id = bulletInfo.shootEffectId;
                    effManager.CreateEff(id, bulletPos, shootEffectMove, effectScale, bulletInfo.Combatant, 3f, slowEnabled: slowEnabled);
                }
                else
                {
                    foreach (var effectIdStr in bulletInfo.shootEffectIds)
                    {
                        id = System.Convert.ToInt32(effectIdStr);
                        effManager.CreateEff(id, bulletPos, shootEffectMove, effectScale, bulletInfo.Combatant, 3f, slowEnabled: slowEnabled);
                    }
                }
                bulletInfo.showShootFire = false;
            }

            //处理弹壳特效
            Vector3 moveVec;
            moveVec = new Vector3();
            // The shell casing is placed at the shell bone, scaled per axis by the display scale,
            // and is spawned only when the bullet data names a shell animation. The effect's x
            // scale follows the shooter's facing.
            if (shellBone != null)
            {
                moveVec.x = combatant.GetPosition().x + shellBone.worldX * bulletScaleVec.x;
                moveVec.y = combatant.GetPosition().y + shellBone.worldY * bulletScaleVec.y;
                moveVec.z = 0;
                if (bulletInfo.bulletData.shellAnim != 0)
                {
                    var moveSceleVec = Vector3.one;
                    moveSceleVec.x = roleProxy.dirX;
                    CreateShell(effManager, bulletInfo.bulletData.shellAnim, moveVec, moveSceleVec, bulletInfo.Combatant, slowEnabled);
                }
            }

            //处理震动屏幕
            if (bulletInfo.shakeOnCreate != null)
            {
                _channel.PostCommand("screenShake", bulletInfo.shakeOnCreate);
            }

            //飞弹反作用力
            if (bulletInfo.feedBack_vx != 0 && roleProxy.roleStateManager.GetState("immobilize") == false)
            {
                // Recoil moves the shooter along x by feedBack_vx times facing for feedBack_time,
                // and is skipped while the immobilize state is set.
                roleProxy.moveControl.MoveX(bulletInfo.feedBack_vx * roleProxy.dirX, bulletInfo.feedBack_time, false);
            }

            //处理多弹头
            if (clusterData != null)
            {
                //单数子弹处理
                if (clusterData.BulletCount % 2 != 0)
                {
                    // With an odd count, the unmodified BulletInfo flies as the centre bullet; the
                    // mirrored pairs below fill the rest.
                    AddSingleBullet(bulletInfo);
                }

                //速度
                var speedSum = bulletInfo.Speed;
                // Speeds of 10 or less are raised to 10 for the spread calculation only; the
                // clones keep their own Speed.
                if (speedSum <= 10f)
                {
                    speedSum = 10f;
                }

                //角度计算 
                var angleSum = Mathf.PI / 180f * clusterData.Angle;
                // Worked example: Angle 30 and BulletCount 3 give angleSum 0.5236 rad, angleStart
                // 0.2618, angleGap 0.1745 and one pair. With Speed 20, dz = 20 * tan(0.2618) *
                // 0.01 = 0.0536, so the pair flies with SpeedZ +0.0536 and -0.0536 beside the
                // centre bullet. Each further pair steps the angle down by angleGap.
                var angleStart = angleSum * 0.5f;
                var angleGap = angleSum / clusterData.BulletCount;
                // halfCount is half the count rounded down, so 4 bullets make two mirrored pairs
                // and no centre bullet.
                var halfCount = Mathf.Floor(clusterData.BulletCount / 2);
                for (int i = 0; i < halfCount; i++)
                {
                    //正向diff
                    BulletInfo info = bulletInfo.Clone();
                    var angle = angleStart - angleGap * i;
                    var distance = Mathf.Tan(angle);
                    var dz = speedSum * distance * 0.01f;
                    info.SpeedZ = dz;
                    AddSingleBullet(info);

                    //反向diff
                    info = bulletInfo.Clone();
                    info.SpeedZ = -dz;
                    AddSingleBullet(info);
                }
                // Cluster firing returns null, so callers get no bullet back for multi-warhead
                // shots.
                return null;
            }

            else
            {

                //特殊处理 射线子弹
                if (bulletData.type == 6)
                {
                    // Type 6 goes through AddRay, which returns null and registers no bullet in
                    // the live list.
                    return AddRay(bulletInfo);
                }
                else
                {
                    return AddSingleBullet(bulletInfo);
                }
            }
        }

        private BaseBullet AddRay(BulletInfo bulletInfo)
        {
            Vector2 direction = Vector2.zero;
            direction.x = bulletInfo.DirX;
            RaycastHit2D[] hits = Physics2D.RaycastAll(bulletInfo.postionVec, direction);
            foreach (RaycastHit2D hit in hits)
            {
                if (hit.distance < 10)
                {
                    Transform trans = hit.collider.transform;
                    while (trans.parent != null) trans = trans.parent;
                    var physicalBehaviour = trans.gameObject.GetComponent<PhysicalBehaviour>();
                    Combatant combt = physicalBehaviour.Combatant;
                }

            }
            return null;
        }

        /// <summary>
        /// Shared entry point for registering a pooled bullet; an id of 0 returns null without
        /// touching any pool. Every bullet it returns sits in bulletList until UpdateBullets or
        /// DisposeAllBullets recycles it.
        /// </summary>
        public BaseBullet AddSingleBullet(BulletInfo bulletInfo)
        {
            BaseBullet bullet;
            int bulletId = bulletInfo.BulletId;
            if (bulletId == 0)
            {
                return null;
            }

            // Pools are created on first use of an id, so any id can be fired without prior
            // registration.
            if (!_bulletPools.Keys.Contains(bulletId))
            {
                _bulletPools.Add(bulletId, new BulletPool(bulletId, _channel));
            }

            //从子弹池中取出子弹对象
            bullet = _bulletPools[bulletId].GetObject();
            // Init runs right after GetObject, so a recycled object receives the new BulletInfo
            // before it joins the live list.
            bullet.Init(_channel, bulletInfo);

            //将具有实例的子弹添加到子弹管理列表     
            bulletList.Add(bullet);

            return bullet;
        }

        /// <summary>
        /// 不同的近身子弹模型点
        /// </summary>
        /// <param name="skillInfo"></param>
        /// <param name="points"></param>
        /// <param name="roleProxy"></param>
        public void AddCloseCombatBullet(SkillInfo skillInfo, Vector2[] points, RoleProxy roleProxy, OtakuWeaponInfo weaponInfo, BuffStruct equipBuff)
        {
            //从excel读取技能数据
            SkillData skillData = skillInfo.localFileData;
            // Melee hit shape: the bullet comes from the pool for the skill's BulletID, stays at
            // the shooter's position with zero speed, and gets its collision from the given
            // points. An id of 0 means the skill has no such bullet, and nothing is created.
            int bulletId = skillInfo.BulletID;
            if (bulletId == 0)
            {
                return;
            }

            //如果该子弹id不存在，则创建一个子弹池
            if (!_bulletPools.Keys.Contains(bulletId))
            {
                _bulletPools.Add(bulletId, new BulletPool(bulletId, _channel));

            }

            //从子弹池中取出子弹对象
            BaseBullet bullet = _bulletPools[bulletId].GetObject();

            //从excel读取子弹数据
            BulletData bulletData = _channel.PostCommand("getSystemData", 7, bulletId) as BulletData;

            //要返回的子弹
            BulletInfo bulletInfo = new BulletInfo(_channel, roleProxy.combatant, bulletData, skillData, weaponInfo);

            if (equipBuff != null)
            {
                bulletInfo.buffList.Add(equipBuff);

            }

            //初始化子弹
            bullet.Init(_channel, bulletInfo);


            //获取角色坐标
            Vector3 position = roleProxy.combatant.GetDisplay().transform.position;

            //设定子弹坐标 
            bullet.bulletView.X = position.x;
            bullet.bulletView.Y = position.y;
            bullet.bulletView.Z = position.z;

            //设定速度
            bullet.bulletInfo.Speed = 0;
            // All speed components are zeroed after Init, so the shape stays where it is placed.
            bullet.bulletInfo.SpeedX = 0;
            bullet.bulletInfo.SpeedY = 0;
            bullet.bulletInfo.SpeedZ = 0;

            bullet.bulletView.RotationZ = 0;

            //获取子弹的GameObject
            GameObject displayObject = bullet.DisplayObject;
            displayObject.name = BulletPrefix + bulletId;

            //设定父对象
            displayObject.transform.parent = this.gameObject.transform;

            //设定坐标
            displayObject.transform.position = position;

            //移除已有的碰撞组件
            var collisions = displayObject.GetComponents<Collider2D>();
            // Object.Destroy is deferred until the end of the frame, so the old colliders linger
            // for the current frame alongside the new polygon.
            foreach (Collider2D collider in collisions)
            {
                GameObject.Destroy(collider);
            }

            //用自定义点生成碰撞体
            PolygonCollider2D polygonCollider2D = displayObject.AddComponent<PolygonCollider2D>();
            // PolygonCollider2D points are in the display object's local space, so they follow its
            // position and the scale copied from the player below.
            polygonCollider2D.points = points;
            polygonCollider2D.isTrigger = true;

            //排序层
            VisitHelper.visitAllCom<Renderer>(displayObject, (gob) =>
            {
                // Renderers are drawn 50 sorting steps above the shooter.
                gob.sortingOrder = roleProxy.combatant.info.sortingOrder + 50;
            });


            GameObject player = roleProxy.combatant.GetDisplay();
            displayObject.transform.localScale = player.transform.localScale;


            //初始化碰撞体定义与行为 包括碰撞回调方法等
            var bulletBehav = displayObject.GetComponent<BulletBehaviour>();
            // An existing BulletBehaviour on a pooled object is reused, so at most one is added
            // per object.
            if (bulletBehav == null)
            {
                bulletBehav = displayObject.AddComponent<BulletBehaviour>();
            }

            bulletBehav.Combatant = roleProxy.combatant;
            bulletBehav.pz = roleProxy.pz;

            bulletBehav.Bullet = bullet;
            bulletBehav.SparkId = bulletData.hitEffectId;
            bulletBehav.ExplodeEffId = bulletData.explodeEffectId;

            bulletBehav.pzDiff = bulletData.pzDiff;

            bulletBehav.BulletData = _channel.PostCommand("getSystemData", 7, skillData.bulletID) as BulletData;
            bulletBehav.SkillData = skillData;
            bulletBehav.combatantProperty = roleProxy.combatant.combatantProperty;
            bulletBehav.camp = roleProxy.camp;
            bulletBehav.DirX = roleProxy.dirX;
            bulletBehav.SetChannel(roleProxy.channel);

            bulletBehav.Init(bulletInfo);

            //将具有实例的子弹添加到子弹管理列表		
            bulletList.Add(bullet);
        }

        /// <summary>
        /// Spawns a bullet at a fixed point, with sortingOrderData selecting the owner. An int
        /// gives only a sorting order, with camp 1 and no owner. A Combatant supplies order, camp
        /// and damage source. A BulletInfo passes its owner, camp, skill, weapon and buffs on to
        /// the new bullet.
        /// </summary>
        public void CreateBullet(int bulletId, Vector3 pos, int dirX = 1, object sortingOrderData = null, float floorY = -1000000)
        {
            BulletData bulletData = _channel.PostCommand("getSystemData", 7, bulletId) as BulletData;
            EffectData effData = _channel.PostCommand("getSystemData", 18, bulletData.flyState) as EffectData;
            int sortingOrder = 0;
            int camp = 1;
            Combatant giver = null;
            SkillData skillData = null;
            OtakuWeaponInfo weaponData = null;
            BulletInfo giverBullet = null;
            if (sortingOrderData is int)
            {
                sortingOrder = (int)sortingOrderData;
                // The value -1000000 asks for depth sorting by height. The cast binds before the
                // minus, so pos.y 2.7 gives -(2)*100 = -200 and pos.y -3.7 gives 300.
                if (sortingOrder == -1000000)
                {
                    sortingOrder = -(int)pos.y * 100;
                }
            }
            else if (sortingOrderData is Combatant)
            {
                giver = sortingOrderData as Combatant;
                sortingOrder = giver.info.sortingOrder;
                camp = giver.info.camp;
                //子弹技能伤害独立
                if (giver.roleProxy.CurrentSkill != null)
                {
                    skillData = giver.roleProxy.CurrentSkill.SkillInfo.localFileData;
                }
                // If the owner has no current skill, or its power is 0 or less, damage comes from
                // the owner's weapon instead.
                if (skillData == null || skillData.power <= 0)
                {
                    skillData = null;
                    weaponData = giver.useWeapon.info;
                }
            }
            else if (sortingOrderData is BulletInfo)
            {
                giverBullet = sortingOrderData as BulletInfo;
                sortingOrder = giverBullet.sortingOrder;
                giver = giverBullet.Combatant;
                camp = giverBullet.camp;
                skillData = giverBullet.skillData;
                weaponData = giverBullet.WeaponInfo;
            }
            //以自己为Owner
            var bulletInfo = new BulletInfo(_channel, giver, bulletData, skillData, weaponData);
            //继承Buff
            bulletInfo.CloneBuffList(giverBullet);
            // The same sentinel on floorY puts the floor at the spawn height.
            if (floorY == -1000000)
            {
                floorY = pos.y;
            }
            bulletInfo.Init2(camp, dirX, sortingOrder, floorY);
            bulletInfo.SetPosition(pos.x, pos.y, pos.z);
            AddSingleBullet(bulletInfo);
        }

        /// <summary>
        /// Spawns a bullet at the role's position with offset offX and offY. Bullet data is read
        /// directly from FileDataManagerLagacy, and the bullet is scaled uniformly by its fly
        /// effect's scale. Most BulletInfo fields are filled explicitly, with speed taken from the
        /// data and depth pz from the role's y.
        /// </summary>
        public BaseBullet CreateBullet(int bulletId, RoleProxy role, SkillData skillData = null, float offX = 0, float offY = 0)
        {
            var combatant = role.combatant;

            BulletData bulletData = FileDataManagerLagacy.GetInstance().GetSystemData(7, bulletId) as BulletData;
            //要返回的子弹
            BulletInfo bulletInfo = new BulletInfo(_channel, combatant, bulletData, skillData, null);

            bulletInfo.bulletData = bulletData;
            EffectData effData = _channel.PostCommand("getSystemData", 18, bulletData.flyState) as EffectData;
            bulletInfo.SetScale(effData.scale, effData.scale, effData.scale);
            Vector3 position = role.combatant.GetPosition();
            bulletInfo.showShootFire = false;
            //设定子弹坐标 
            bulletInfo.SetPosition(position.x, position.y, position.z);
            bulletInfo.SetOffsetPosition(offX, offY, 0);
            bulletInfo.SetRotation(0, 0, 0);
            bulletInfo.DirX = role.dirX;
            bulletInfo.Speed = bulletData.speed;//子弹速度
            bulletInfo.floorY = position.y;
            bulletInfo.sortingOrder = role.combatant.info.sortingOrder;
            bulletInfo.BulletId = bulletData.id;
            bulletInfo.Combatant = role.combatant;
            bulletInfo.Channel = this._channel;
            bulletInfo.skillData = null;

            bulletInfo.pz = position.y;
            bulletInfo.camp = role.camp;
            bulletInfo.DirX = role.dirX;
            bulletInfo.combatantProperty = role.combatant.combatantProperty;

            return AddSingleBullet(bulletInfo);
        }

        /// <summary>
        /// Shell effects use the combatant's sorting order and a one second duration; rota receives
        /// the facing-mirrored vector built in FireOnBone.
        /// </summary>
        protected void CreateShell(EffectManager effManager, int id, Vector3 pos, Vector3 rota, Combatant combatant, bool slowEnabled)
        {
            effManager.CreateEff(id, pos, Vector3.zero, rota, combatant.info.sortingOrder, 1f, true, slowEnabled);
        }

        /// <summary>
        /// Advances all live bullets, then recycles finished ones; nothing moves while everything
        /// is frozen or the battle reports paused.
        /// </summary>
        public void UpdateBullets(float time, float gameSpeed)
        {
            if (RunTimeState.isFreezeAll)
            {
                return;
            }
            var isPaused = (bool)_channel.PostCommand(BattleFieldCommandConst.GET_IS_PAUSED);
            if (isPaused)
            {
                return;
            }

            // Bullets without an owner, or whose owner the channel reports as slowed, advance by
            // time * gameSpeed and have GameSpeed updated; all other bullets advance by the raw
            // time. With time 0.02 and gameSpeed 0.5, the first group moves by 0.01 and the rest
            // by 0.02.
            float deltaTime = time * gameSpeed;
            //更新子弹状态	所有在场的子弹
            BaseBullet bullet;
            for (int i = 0; i < bulletList.Count; i++)
            {
                bullet = bulletList[i];
                var combatant = bullet.bulletInfo.Combatant;
                if (combatant == null)
                {
                    bullet.UpdateBullet(deltaTime);
                    bullet.GameSpeed = gameSpeed;
                    continue;
                }

                var isCombatantSlowed = (bool)_channel.PostCommand("isCombatantSlowed", combatant);
                if (isCombatantSlowed)
                {
                    bullet.UpdateBullet(deltaTime);
                    bullet.GameSpeed = gameSpeed;
                }
                else
                {
                    bullet.UpdateBullet(time);
                }
            }

            //回收已失效的子弹
            for (int i = 0; i < bulletList.Count; i++)
            {
                bullet = bulletList[i];
                // Recycling runs in a separate pass, so the update loop never sees the list
                // shrink. Bullets with State 10 go back to the pool for their BulletId. After
                // Remove the index steps back, so the next bullet, now at the same position, is
                // not skipped.
                if (bullet.State == 10)
                {
                    int id = bullet.bulletInfo.BulletId;
                    _bulletPools[id].RetrieveObject(bullet);
                    bulletList.Remove(bullet);
                    i--;
                }
            }
        }

        /// <summary>
        /// 当前屏幕中子弹的数量。
        /// </summary>
        public int bulletNumber
        {
            get
            {
                // Counts every bullet in the live list, including any that are finished but not
                // yet recycled.
                return bulletList.Count; //屏幕中子弹数量
            }
        }

        void OnDestroy()
        {
            // Nulling the list and pools leaves the factory unusable afterwards; each pool's
            // Dispose runs before the dictionary is cleared.
            bulletList = null;
            foreach (var item in _bulletPools)
            {
                item.Value.Dispose();
            }
            _bulletPools.Clear();
            _bulletPools = null;
        }

        public void DisposeAllBullets()
        {
            // Disapper is called on each bullet before it returns to its pool. The list is cleared
            // once afterwards rather than per item, so indexing stays valid during the loop.
            for (int i = 0; i < bulletList.Count; i++)
            {
                var bullet = bulletList[i];
                bullet.Disapper();
                int id = bullet.bulletInfo.BulletId;
                _bulletPools[id].RetrieveObject(bullet);
            }
            bulletList.Clear();
        }
    }
}
