/*
 * Bullet movement components. The base class bounces a bullet vertically within a band of view Y
 * positions, while the subclass sets speeds so the bullet reaches a target point over its fall
 * time. InitMove has to run before StartMove, which enables the component, and UpdateMove is
 * called from outside.
 */
using Assets.gameSystem.bullet;
using UnityEngine;

public class BulletMoveBahaviour : MonoBehaviour
{
    protected BaseBullet _bullet;
    protected float _speed;
    protected Rect _moveRect = new Rect();

    /// <summary>
    /// The band starts at the bullet's current Y and extends in the direction of the speed's sign,
    /// with both edges clamped to the scene's movement limits. For example, speed 2 at Y 1 with
    /// limits -3 and 4 gives the band 1 to 4.
    /// </summary>
    public virtual void InitMove(BaseBullet bullet, float speed, float yMin = float.NaN, float yMax = float.NaN)
    {
        _bullet = bullet;
        _speed = speed;
        if (speed > 0)
        {
            if (float.IsNaN(yMin))
            {
                yMin = _bullet.bulletView.Y;
            }
            if (float.IsNaN(yMin) || yMin < SceneEditorData.MoveBottom)
            {
                yMin = SceneEditorData.MoveBottom;
            }
            if (float.IsNaN(yMax) || yMax > SceneEditorData.MoveTop)
            {
                yMax = SceneEditorData.MoveTop;
            }
        }
        else
        {
            if (float.IsNaN(yMax))
            {
                yMax = _bullet.bulletView.Y;
            }
            if (float.IsNaN(yMin) || yMin < SceneEditorData.MoveBottom)
            {
                yMin = SceneEditorData.MoveBottom;
            }
            if (float.IsNaN(yMax) || yMax > SceneEditorData.MoveTop)
            {
                yMax = SceneEditorData.MoveTop;
            }
        }

        _moveRect.yMin = yMin;
        _moveRect.yMax = yMax;
    }

    public virtual void StartMove()
    {
        enabled = true;
        _bullet.bulletInfo.SpeedZ = _speed;
    }

    public virtual void UpdateMove(float deltaTime)
    {
        if (enabled == false)
        {
            return;
        }

        if (_bullet.IsDead)
        {
            return;
        }

        // The sign test on SpeedZ flips direction only once per edge, so a bullet lingering past
        // an edge is not flipped back and forth each frame.
        if (_bullet.bulletView.Y <= _moveRect.yMin && _bullet.bulletInfo.SpeedZ < 0)
        {
            _bullet.bulletInfo.SpeedZ = Mathf.Abs(_speed);
        }
        if (_bullet.bulletView.Y >= _moveRect.yMax && _bullet.bulletInfo.SpeedZ > 0)
        {
            _bullet.bulletInfo.SpeedZ = -Mathf.Abs(_speed);
        }
    }


    protected virtual void OnDestroy()
    {
        _bullet = null;
    }

    protected virtual void DestroySelf()
    {
        Destroy(this);
    }
}


public class MoveToTargetBehaviour : BulletMoveBahaviour
{
    protected float _limitTime;
    protected float _targetX;
    protected float _targetZ;

    public override void InitMove(BaseBullet bullet, float targetX = float.NaN, float targetY = float.NaN, float targetZ = float.NaN)
    {
        _bullet = bullet;
        _targetX = targetX;
        _targetZ = targetZ;

        // limitTime is the fall time sqrt(|2h/g|); height 4.5 with gravity -9 gives 1, so SpeedX
        // and SpeedZ cover the distance to the target in exactly that time. A ground sign is also
        // placed at the target.
        _limitTime = Mathf.Sqrt(Mathf.Abs(_bullet.bulletInfo.HeightFromFloor * 2 / _bullet.bulletInfo.Gravity));
        _bullet.bulletInfo.SpeedX = (_targetX - _bullet.bulletView.X) / _limitTime;
        _bullet.bulletInfo.SpeedZ = (_targetZ - _bullet.bulletView.Z) / _limitTime;
        _bullet.bulletInfo.groundSignData = new GroundSingData(700004, new Vector3(_targetX, targetY, targetZ), Vector3.zero, new Vector3(1, 0.45f, 1), -1);

    }

    public override void StartMove()
    {
        // Unlike the base class, SpeedZ is left as InitMove computed it.
        enabled = true;
    }

    public override void UpdateMove(float deltaTime)
    {
        if (enabled == false)
        {
            return;
        }

        if (_bullet.IsDead)
        {
            return;
        }
    }
}
