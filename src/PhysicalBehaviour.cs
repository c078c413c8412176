/*
 * Makes a combatant's body a hit target for bullets. Init adds a trigger PolygonCollider2D and
 * takes the combatant's outfits, and each frame GetRoleArea reshapes that collider from the
 * roleArea bounding box in the Spine skeletons of the outfit parts. CheckConditions uses the
 * touching object's BulletBehaviour to decide whether it may hit, and HitTarget applies the flash,
 * HP bar, damage and the bullet's own Hit. CloseAttack reads hitArea boxes from the same parts to
 * spawn close-combat bullets. The position, rotation and scale setters cache their values, and the
 * getters return those caches.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

public class PhysicalBehaviour : BeAttackBehaviour
{
    private SkeletonAnimation _animation;

    private Vector3 _pos = new Vector3();
    private Vector3 _rot = new Vector3();
    private Vector3 _scale = new Vector3();

    private Rigidbody2D _rigidbody2D;

    private PolygonCollider2D _collider;

    /// <summary>
    /// Sized for four-vertex bounding boxes: _colliderVec holds the points and _colliderRect holds
    /// their x,y pairs as 8 floats.
    /// </summary>
    private int _colliderPointNum = 4;
    protected List<PolygonCollider2D> _lstColliders;

    private Vector2[] _colliderVec;
    protected float[] _colliderRect;

    private List<OtakuOutfit> _outfits;

    protected Vector3 _boundsSize;

    public PhysicalBehaviour()
    {
        // Preset to a box 1 wide and 3 tall, centred on x. GetRoleArea and CloseAttack overwrite
        // these points.
        _colliderVec = new Vector2[_colliderPointNum];
        _colliderRect = new float[_colliderPointNum * 2];

        _colliderVec[0].x = -0.5f;
        _colliderVec[0].y = 0;

        _colliderVec[1].x = 0.5f;
        _colliderVec[1].y = 0;

        _colliderVec[2].x = 0.5f;
        _colliderVec[2].y = 3f;

        _colliderVec[3].x = -0.5f;
        _colliderVec[3].y = 3f;

        _lstColliders = new List<PolygonCollider2D>();
    }

    public Combatant Combatant
    {
        get { return _info as Combatant; }
    }

    public Vector3 BoundsSize
    {
        get { return _boundsSize; }
    }

    // ------------------------- Display Properties -----------------

    public bool isTrigger
    {
        get
        {
            if (_collider != null)
            {
                return _collider.isTrigger;
            }
            return false;
        }
        set
        {
            if (_collider != null)
            {
                _collider.isTrigger = value;
            }
        }
    }

    /// <summary>
    /// Reads and sets the collider's enabled flag, not this component's. With no collider it
    /// reports false and ignores sets.
    /// </summary>
    public bool enabled
    {
        get
        {
            if (_collider != null)
            {
                return _collider.enabled;
            }
            return false;
        }
        set
        {
            if (_collider != null)
            {
                _collider.enabled = value;
            }
        }
    }

    public void SetPosition(float x, float y, float z)
    {
        // A NaN in any coordinate skips the whole call, leaving the position unchanged.
        if (float.IsNaN(x) || float.IsNaN(y) || float.IsNaN(z))
        {
            return;
        }

        _pos.x = x;
        _pos.y = y;
        _pos.z = z;
        _display.transform.localPosition = _pos;
    }

    /// <summary>
    /// Returns the last value passed to SetPosition, not the transform's current position, so moves
    /// applied elsewhere are not reflected.
    /// </summary>
    public Vector3 GetPosition()
    {
        return _pos;
    }

    public void SetRotation(float x, float y, float z)
    {
        _rot.x = x;
        _rot.y = y;
        _rot.z = z;
        // Rotation is set in world space, while position and scale are set locally.
        _display.transform.rotation = Quaternion.Euler(_rot);
    }

    public Vector3 GetRotation()
    {
        return _rot;
    }

    public void SetScale(float x, float y, float z)
    {
        _scale.x = x;
        _scale.y = y;
        _scale.z = z;
        _display.transform.localScale = _scale;
    }

    public Vector3 GetScale()
    {
        return _scale;
    }

    public override void Init(CommandChannel channel, object info)
    {
        base.Init(channel, info);

        _outfits = Combatant.outfits;

        _collider = _display.GetComponent<PolygonCollider2D>();
        if (_collider == null)
        {
            _collider = _display.AddComponent<PolygonCollider2D>();
        }
        _collider.isTrigger = true;
    }

    private void Update()
    {
        GetRoleArea();
    }

    public void GetRoleArea()
    {
        // With no outfits, either before Init or none on the combatant, the collider keeps its
        // current shape.
        if (_outfits == null)
        {
            return;
        }

        foreach (OtakuOutfit outfit in _outfits)
        {
            for (int i = 0; i < outfit.PartCount(); i++)
            {
                OtakuPart part = outfit.GetPart(i);
                SkeletonAnimation skeletonAnimation = part.skeletonAnimation;
                Slot slot = skeletonAnimation.skeleton.FindSlot("roleArea");
                Attachment attachment = skeletonAnimation.Skeleton.GetAttachment("roleArea", "roleArea");

                if (attachment != null)
                {
                    BoundingBoxAttachment boundingBoxAttachment = attachment as BoundingBoxAttachment;
                    boundingBoxAttachment.ComputeWorldVertices(slot.bone, _colliderRect);

                    for (int j = 0; j < _colliderPointNum; j++)
                    {
                        _colliderVec[j].x = _colliderRect[j * 2];
                        _colliderVec[j].y = _colliderRect[j * 2 + 1];
                    }

                    // Each part with a roleArea box overwrites the collider, so the last such part
                    // in the loops sets the shape for this frame.
                    _collider.points = _colliderVec;

                    // _boundsSize keeps the widest bounds seen, judged by width only. Widths 1.2
                    // then 0.9 leave it at 1.2.
                    if (_collider.bounds.size.x > _boundsSize.x)
                    {
                        _boundsSize = _collider.bounds.size;
                    }
                }
             }
        }
    }

    public void CloseAttack(SkillInfo skillInfo, BuffStruct equipBuff)
    {
        SkillData skillData = skillInfo.localFileData;     

        foreach (OtakuOutfit outfit in _outfits)
        {
            for (int i = 0; i < outfit.PartCount(); i++)
            {
                OtakuPart part = outfit.GetPart(i);
                SkeletonAnimation skeletonAnimation = part.skeletonAnimation;
                Slot slot = skeletonAnimation.skeleton.FindSlot("hitArea");

                if (slot != null && slot.attachment != null)
                {
                    BoundingBoxAttachment boundingBoxAttachment = slot.attachment as BoundingBoxAttachment;
                    // Each part gets a fresh vertex array, but the points reuse _colliderVec. One
                    // close-combat bullet is created per part whose hitArea slot holds an
                    // attachment.
                    float[] hitAreaVertices = new float[_colliderPointNum * 2];
                    boundingBoxAttachment.ComputeWorldVertices(slot.bone, hitAreaVertices);

                    for (int j = 0; j < _colliderPointNum; j++)
                    {
                        _colliderVec[j].x = hitAreaVertices[j * 2];
                        _colliderVec[j].y = hitAreaVertices[j * 2 + 1];
                    }

                    outfit.BulletFactory.AddCloseCombatBullet(skillInfo, _colliderVec, Combatant.roleProxy, null, equipBuff);
                }
            }
        }
    }

    protected override bool CheckConditions(GameObject target, int triggerType = 0)
    {
        // Only objects that carry a BulletBehaviour with a matching trigger type can hit.
        BulletBehaviour bulletBehaviour = target.GetComponent<BulletBehaviour>();
        if (bulletBehaviour == null)
        {
            return false;
        }

        if (triggerType != bulletBehaviour.TriggerType)
        {
            return false;
        }

        if (Combatant.roleProxy.isDead)
        {
            return false;
        }

        if (bulletBehaviour.Bullet != null && !bulletBehaviour.Bullet.CheckTest(Combatant))
        {
            return false;
        }

        if (bulletBehaviour is TrackBulletBehaviour)
        {
            TrackBulletBehaviour trackBulletBeahvior = bulletBehaviour as TrackBulletBehaviour;

            // A tracking bullet that may not hit other units passes only on its own target.
            if (!trackBulletBeahvior.HitTestWithOtherUnit && trackBulletBeahvior.TargetCombatant != Combatant)
            {
                return false;
            }
        }


        //自己打自己? 
        if (bulletBehaviour != null && bulletBehaviour.Combatant == Combatant)
        {
            return false;
        }

        //是弹反的? 
        if (bulletBehaviour.Bullet is Assets.gameSystem.bullet.EffectBullet
            && bulletBehaviour.CheckTargetZ(Combatant.roleProxy)
            && Cfg.IsEnemy(bulletBehaviour.camp, Combatant.info.camp))
        {
            // EffectBullet hits from an enemy camp at a matching Z pass here, before the
            // CheckCanHit and TestEnabled checks below apply.
            return true;
        }

        // Other enemy bullets need the target to be hittable, a matching Z unless they track, and
        // an open test window. A CannonBall fails this branch.
        if (bulletBehaviour != null
            && !(bulletBehaviour.Bullet is Assets.gameSystem.bullet.CannonBall)
            && Cfg.IsEnemy(bulletBehaviour.camp, Combatant.info.camp)
            && Combatant.roleProxy.CheckCanHit() == true)
        {
            if (bulletBehaviour.CheckTargetZ(Combatant.roleProxy) || bulletBehaviour.Bullet is Assets.gameSystem.bullet.TrackBullet)
            {
                if (bulletBehaviour.TestEnabled == true)
                {
                    return true;
                }
            }
        }
        return false;
    }

    protected override void HitTarget(GameObject target)
    {
        // Expects target to carry a BulletBehaviour, as CheckConditions requires.
        BulletBehaviour bulletBehaviour = target.GetComponent<BulletBehaviour>();
        //伤害计算
        if (Combatant.info.combatantType == CombatantType.MONSTER)
        {
            CombatantFlashColor.FlashNoTween(Combatant, Color.red, 0.07f);
        }
        
        if (Combatant.info.combatantType == CombatantType.MONSTER)
        {
            Combatant.ReShowHPBar();
        }

        // An EffectBullet deals no hurt and only marks armorWeakBroken on the bullet.
        if (bulletBehaviour.Bullet is Assets.gameSystem.bullet.EffectBullet)
        {
            bulletBehaviour.armorWeakBroken = true;            
        }
        else
        {
            float powerRatio = 1f;

            // Damage is scaled by the bullet's distance-based power ratio and is applied only if
            // HurtEnabled is set.
            powerRatio = bulletBehaviour.GetPowerByDistance(Combatant);

            if (bulletBehaviour.HurtEnabled)
            {
                Combatant.roleProxy.Hurt(bulletBehaviour, powerRatio);
            }
        }
        
        // Hit runs for every bullet type, after any damage.
        bulletBehaviour.Hit(Combatant);
    }

    protected override void OnDestroy()
    {
        _animation = null;
        _rigidbody2D = null;
        _collider = null;

        _lstColliders = null;

        _colliderVec = null;
        _colliderRect = null;

        _outfits = null;

        // References are cleared before the base cleanup runs.
        base.OnDestroy();
    }

}
