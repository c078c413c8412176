/*
 * Homing bullet behaviour. Each Update it retargets when the current target is missing or dead,
 * and steers the TrackBullet toward the target's position, or keeps it flying sideways when none
 * is found. SearchTarget picks candidates from the channel's combatant or monster dictionaries
 * according to the bullet's camp. Hit and the static Timeout both fire screen shake, screen flash
 * and cluster bullets before calling Boom; only Hit shows a spark on the target.
 */
using System.Collections.Generic;
using Assets.gameSystem.bullet;
using UnityEngine;

public class TrackBulletBehaviour : BulletBehaviour
{
    private CommandChannel _channel;
    private Combatant _targetCombatant;
    private TrackBullet _bullet;
    private bool _multiTarget;

    private HashSet<Combatant> _targetSet = new HashSet<Combatant>();

    public bool HitTestWithOtherUnit = true; //子弹碰撞是否检测非敌方其他物体

    public override void Init(BulletInfo bulletInfo)
    {
        base.Init(bulletInfo);

        _targetCombatant = null;
        _bullet = Bullet as TrackBullet;

        // Until a target is found, the bullet aims 1000 units ahead in the shooter's facing
        // direction, with its angle set to match.
        _bullet.setTargetPos(Combatant.roleProxy.dirX * 1000, 0, 0);

        if (Combatant.roleProxy.dirX == -1)
        {
            _bullet.curAngle = 180;
        }
        else
        {
            _bullet.curAngle = 0;
        }

        _channel = Combatant.roleProxy.channel;
    }

    protected override void Update()
    {
        base.Update();
        // A target is kept until it loses its role proxy or dies; only then does a new search run.
        if (_targetCombatant == null || _targetCombatant.roleProxy == null || _targetCombatant.roleProxy.isDead)
        {
            _targetCombatant = SearchTarget();

        }

        if (_targetCombatant != null)
        {
            var vec = _targetCombatant.GetPosition();
            // The aim point is one unit above the target's position.
            _bullet.setTargetPos(vec.x, vec.y + 1, vec.z);

        }
        else
        {
            // Without a target, it aims 1000 units to the right when the heading is below 90 or
            // above 270 degrees, and to the left otherwise, so it keeps its current horizontal
            // side.
            _bullet.setTargetPos(((_bullet.curAngle > 270 || _bullet.curAngle < 90) ? 1 : -1) * 1000, 0, 0);

        }

    }

    public Combatant SearchTarget()
    {
        var combatantDictionary = _channel.PostCommand("getCombatantHash") as Dictionary<int, Combatant>;
        var monsterDic = _channel.PostCommand("getMonsterList") as Dictionary<int, Combatant>;
        //子弹的攻击目标
        Dictionary<int, Combatant> dic = null;
        if (camp == 0)  //阵营为0时 只瞄准怪物
        {
            dic = monsterDic;
        }
        else if (camp == 10) //如果阵营为10(中立)，如果存在怪物时，则优先攻击怪物，当所有怪物死亡时，则攻击阵营的其他对象
        {
            if (monsterDic.Count > 0)
            {
                dic = monsterDic;
            }
            else
            {
                dic = combatantDictionary;
            }
        }
        else //其他阵营 瞄准所有角色
        {
            dic = combatantDictionary;
        }

        float dis = float.MaxValue;
        Combatant maximumCombatant = null;
        //遍历所有角色
        foreach (KeyValuePair<int, Combatant> pair in dic)
        {
            Combatant combatant = pair.Value;

            // Any exception while reading a candidate's role proxy, such as a null proxy, skips
            // that candidate.
            try
            {
                //验证角色是否激活
                if (!combatant.roleProxy.active)
                {
                    continue;
                }
                //跳过同阵营角色
                if (combatant.roleProxy.camp == this.Combatant.roleProxy.camp)
                {
                    continue;
                }
                //验证角色是否死亡
                if (combatant.roleProxy.isDead)
                {
                    continue;
                }

                //跳过widthZ为0的角色
                if (combatant.roleProxy.widthZ == 0)
                {
                    continue;
                }
            }
            catch (System.Exception)
            {
                continue;
            }

            if (_multiTarget)
            {
                int targtRandomNumber = UnityEngine.Random.Range(1, dic.Count);
                if (targtRandomNumber == 1)
                {
                    maximumCombatant = combatant;
                    break;
                }
            }
            else
            {
                //计算子弹和敌方的距离
                float dd = Vector3.Distance(Combatant.GetDisplay().transform.position,
                    combatant.GetDisplay().transform.position);

                if (dis > dd)
                {
                    dis = dd;
                    maximumCombatant = combatant;
                }
            }
        }
        return maximumCombatant;
    }

    public Combatant TargetCombatant => _targetCombatant;

    public override void Hit(Combatant hitCombatant, Vector3? sparkPos = null, int sparkId = 0)
    {
        if (BulletInfo.screenShake != null)
        {
            shakeScreen(BulletInfo.screenShake);
        }

        if (BulletInfo.screenFlash != null)
        {
            flashScreen();
        }

        if (BulletInfo.clusterBulletData != null)
        {
            shootBullet(Combatant.roleProxy);
        }

        ShowHitSparkOnTarget(hitCombatant);
        _isFirstHit = true;
        Boom(Bullet);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _targetCombatant = null;
    }

    //超时时调用
    public static void Timeout(BaseBullet bullet)
    {
        // Looks the behaviour up on the bullet's display object and fires the same effects as Hit,
        // without a hit spark.
        TrackBulletBehaviour bulletBehaviour =
           bullet.DisplayObject.GetComponent<TrackBulletBehaviour>();


        if (bulletBehaviour.BulletInfo.screenShake != null)
        {
            bulletBehaviour.shakeScreen(bulletBehaviour.BulletInfo.screenShake);
        }

        if (bulletBehaviour.BulletInfo.screenFlash != null)
        {
            bulletBehaviour.flashScreen();
        }

        if (bulletBehaviour.BulletInfo.clusterBulletData != null)
        {
            bulletBehaviour.shootBullet(bulletBehaviour.Combatant.roleProxy);

        }

        Boom(bullet);
    }
}
