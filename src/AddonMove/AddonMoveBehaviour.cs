/*
 * Flies a combatant's addon parts, as their own object, from the combatant's position back toward
 * its display, then tears that object down. The controller creates a new GameObject with a
 * FollowRoleCombatant, whose Init places it on the target, takes the parts off the combatant via
 * DepartFormCombatant and copies the target's flip. Nothing moves until StartMove sets the running
 * flag. From then on, each Update calls Move and then CheckFlipX. When Move finds the target
 * within one frame's step, DestroySelf restores the saved parent node as preNode and destroys the
 * object.
 */
using UnityEngine;

namespace AddonMove
{
    public class AddonMoveBehaviour : MonoBehaviour
    {
        protected GameObject _gameObject;
        protected OtakuAddons _addons;
        protected Combatant _targetCombatant;
        protected GameObject _targetGameObject;
        protected Transform _trans;
        protected Transform _targetTrans;
        protected bool _running;
        protected IPart parentNode;
        protected bool _flipX = false;

        public AddonMoveBehaviour()
        {

        }

        public virtual void Init(OtakuAddons addons, Combatant target)
        {
            _gameObject = gameObject;
            _trans = _gameObject.transform;

            _addons = addons;

            _targetCombatant = target;
            _targetGameObject = target.GetDisplay();
            _targetTrans = _targetGameObject.transform;

            _trans.position = _targetTrans.position;

            // The node returned here is kept so that DestroySelf can hand it back as the addons'
            // preNode when the move ends.
            parentNode = _addons.DepartFormCombatant();

            _flipX = target.animationBehaviour.FlipX;
        }

        protected virtual void Move()
        {

        }
        
        protected virtual void Update()
        {
            if (_running)
            {
                // Move can call DestroySelf, but Unity defers Destroy until after the current
                // frame's updates, so CheckFlipX still runs once afterwards.
                Move();
                CheckFlipX();
                
            }
        }

        public virtual void StartMove()
        {
            if (_running) return;
            _running = true;
        }

        public virtual void StopMove()
        {
            if (_running)
            {
                _running = false;
            }
        }

        public virtual bool FlipX
        {
            get { return _flipX; }
            // Applies the flip to every part's skeleton and keeps it, so only a change of side
            // flips the parts again.
            set
            {
                if (_flipX == value) return;
                _flipX = value;

                for(int i = 0; i < _addons.PartCount();i++)
                {
                    var part = _addons.GetPart(i);
                    part.skeletonAnimation.skeleton.FlipX = value;
                }
            }
        }

        public virtual void CheckFlipX()
        {
            Vector3 pos1 = _trans.position;
            Vector3 pos2 = _targetTrans.position;

            // The parts are flipped while this object is right of the target. For example, x 3
            // against target x 1 gives true, and the setter only touches the skeletons when this
            // result changes.
            FlipX = pos1.x > pos2.x;
        }

        public virtual bool CheckEnd()
        {
            return false;
        }

        public virtual void DestroySelf()
        {
            _addons.preNode = parentNode;
            _targetCombatant.animationBehaviour.FlipX = _targetCombatant.animationBehaviour.FlipX;
            Destroy(_gameObject);
        }
    }

    public class AddonMoveController
    {
        protected OtakuAddons _addons;
        protected Combatant _combatant;

        protected AddonMoveBehaviour _moveBehaviour;

        public AddonMoveController()
        {
            
        }

        public void Init(OtakuAddons addons, Combatant combatant)
        {
            _addons = addons;
            _combatant = combatant;

            GameObject behaviourGameObject = new GameObject();
            behaviourGameObject.name = "AddonMoveBehaviour";
            // Whatever the caller wants, the controller always builds the follow behaviour.
            _moveBehaviour = behaviourGameObject.AddComponent<FollowRoleCombatant>();

            _moveBehaviour.Init(_addons, _combatant);
        }

        public void StartMove()
        {
            if(_moveBehaviour != null)
            {
                _moveBehaviour.StartMove();
            }
        }

        public void StopMove()
        {
            if (_moveBehaviour != null)
            {
                _moveBehaviour.StopMove();
            }
        }
    }

    public class FollowRoleCombatant : AddonMoveBehaviour
    {
        protected float _v = 5f;
        protected float _vz = 3f;
        protected float _a = 1f;

        public FollowRoleCombatant()
        {
        }
       
        protected override void Move()
        {
            base.Move();

            float t = Time.deltaTime;
            Vector3 tPos = _trans.position;
            Vector3 targetPos = _targetTrans.position;

            float vd = Vector3.Distance(tPos, targetPos);
            float v = _v * t;
            float vz = _vz * t;
            // Arrival means the straight-line distance and the depth gap are both under one
            // frame's step. For example, with _v 5, _vz 3 and a delta time of 0.02, the limits are
            // 0.1 and 0.06.
            if (vd < v && Mathf.Abs(tPos.z - targetPos.z) < vz)
            {
                DestroySelf();

                return;
            }

            // Direction is taken in the x-y plane only, so the step there always has length v,
            // while depth moves separately at vz.
            float lAngle = Mathf.Atan2(targetPos.y - tPos.y, targetPos.x - tPos.x);

            float x = v * Mathf.Cos(lAngle);
            float y = v * Mathf.Sin(lAngle);

            // The depth step has a fixed size toward the target, so near the end it can overshoot
            // by up to vz in a frame.
            vz = targetPos.z > tPos.z ? vz : -vz;

            _trans.Translate(x, y, vz);
           
            // Speed grows by _a units per second each second. For example, from 5 it reaches about
            // 7 after two seconds of movement.
            _v += _a * Time.deltaTime;
        }
    }
}
