/*
 * Keeps a reusable pool of bullet objects for one bullet id, each built from a prototype described
 * by table data. The constructor reads the bullet's data and the effect data for its fly state,
 * then loads the prototype through a command channel. Each new pooled object is a prototype
 * instance given a kinematic Rigidbody2D, a trigger collider, and a bullet component chosen by the
 * data's type code. Retrieving a bullet resets its skeleton animations and hides it, while
 * destroying one destroys its display object.
 */
using Assets.gameSystem;
using System;
using System.Linq;
using UnityEngine;
namespace Assets.gameSystem.bullet
{
    public class BulletPool : ObjectPool<BaseBullet>
    {
        protected int _bulletId;
        protected int _bulletType;
        protected GameObject _protoType;
        protected BulletData _data;
        protected int _effectSortingOrder;

        public BulletPool(int bulletId,CommandChannel channel):base(32)
        {
            _bulletId = bulletId;
            // The row for this id supplies the type and flyState values that drive component and
            // prototype selection below.
            _data = FileDataManagerLagacy.GetInstance().GetSystemData(SystemDataType.bullet, bulletId) as BulletData;
            if(_data == null)
            {
                Debug.LogError(bulletId + "子弹数据不存在!请检查表或者子弹id配置是否错误!");
            }
            _bulletType = _data.type;
            //加载原型
            EffectData effect = FileDataManagerLagacy.GetInstance().GetSystemData(SystemDataType.effect, _data.flyState) as EffectData;
            _effectSortingOrder = effect.sortingOrder;
            // Only the part after the last '/' is used as the resource key, so a path of a/b/c
            // yields c.
            string path = effect.path.Split('/').Last();
            // The loaded prototype is stored and cloned for every new pooled object.
            _protoType = channel.PostCommand("getOrLoadResource", path, 0) as GameObject;
            if(_protoType == null)
            {
                Debug.Log("载入原形" + path + "失败");
            }
        }
        private GameObject GetPrefeb()
        {
            var result = GameObject.Instantiate(_protoType) as GameObject;
            var rigibody = result.GetComponent<Rigidbody2D>();
            if(rigibody == null)
                rigibody = result.AddComponent<Rigidbody2D>();
            // Kinematic bodies are not moved by forces or gravity.
            rigibody.isKinematic = true;
            // An existing 2D collider is kept, and a BoxCollider2D is added only when the instance
            // has none.
            var collder = result.collider2D;
            if(collder == null)
                collder = result.AddComponent<BoxCollider2D>();
            // Trigger colliders report overlaps through trigger callbacks instead of producing
            // physical collision responses.
            collder.isTrigger = true;
            return result;
        }
        protected override BaseBullet CreateObject()
        {
            var spire = GetPrefeb();
            BaseBullet bullet = null;
            // Movie and MovieLoop both add MovieBullet and differ only in the loop flag set on it.
            switch (_bulletType)
            {
                case BulletType.Normal:
                    bullet = (BaseBullet)spire.AddComponent<HandGunBullet>();
                    break;
                case BulletType.Laser:
                    bullet = (BaseBullet)spire.AddComponent<LaserBullet>();
                    break;
                case BulletType.Grenade:
                    bullet = (BaseBullet)spire.AddComponent<GrenadeBullet>();
                    break;
                case BulletType.Shotgun:
                    bullet = (BaseBullet)spire.AddComponent<ShotGunBullet>();
                    break;
                case BulletType.Missile:
                    {
                        bullet = (BaseBullet)spire.AddComponent<TrackBullet>();
                        break;
                    }
                case BulletType.CannonBall:
                    bullet = (BaseBullet)spire.AddComponent<CannonBall>();
                    break;
                case BulletType.CloseCombat:
                    bullet = (BaseBullet)spire.AddComponent<CloseCombatBullet>();
                    break;
                case BulletType.Sustain:
                    bullet = (BaseBullet)spire.AddComponent<SustainBullet>();
                    break;
                case BulletType.Movie:
                    bullet = (MovieBullet)spire.AddComponent<MovieBullet>();
                    (bullet as MovieBullet).loop = false;
                    break;
                case BulletType.MovieLoop:
                    bullet = (MovieBullet)spire.AddComponent<MovieBullet>();
                    (bullet as MovieBullet).loop = true;
                    break;
                case BulletType.Landmine:
                    bullet = (BaseBullet)spire.AddComponent<Landmine>();
                    break;
                case BulletType.Trap:
                    bullet = (BaseBullet)spire.AddComponent <TrapBullet>();
                    break;
                case BulletType.Effect:
                    bullet = (BaseBullet)spire.AddComponent<EffectBullet>();
                    break;
            }

            bullet.EffectSortingOrder = _effectSortingOrder;
            // The bullet keeps a reference to its GameObject so retrieval and destruction can
            // reach it later.
            bullet.DisplayObject = spire;
            return bullet;
        }

        protected override void OnInit(BaseBullet bullet)
        {
        }

        protected override void OnRetrieve(BaseBullet bullet)
        {
            var spire = bullet.DisplayObject;
            // Skeleton animations whose state is still null are skipped rather than reset.
            VisitHelper.visitAllCom<SkeletonAnimation>(spire, anim => {
                if (anim.state != null)
                    anim.Reset();
            });
            // The object is deactivated rather than destroyed, so the pool can hand it out again.
            spire.SetActive(false);
            bullet = null;
        }

        protected override void OnDestroy(BaseBullet bullet)
        {
            var spire = bullet.DisplayObject;
            GameObject.Destroy(spire);
            // Destroying any pooled bullet also drops the pool's reference to the prototype.
            if (_protoType != null)
                _protoType = null;
        }

    }
}
