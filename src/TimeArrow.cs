/*
 * Swings an arrow out to ±20 degrees and spins it quickly for 0.2 s, then turns it slowly back
 * over the rest of MoveTime. The Rotate component is stopped once the angle is nearly zero.
 */
using UnityEngine;

public class TimeArrow : BaseMono
{
    public float MoveTime = 10.0f;

    private float _curAngle = 0.0f;
    private Rotate _rotator;
    private int _rot;
    public void StartRotate(float time)
    {
        _rotator = GetComponent<Rotate>();
        //判断自己是上面的箭头还是下面的箭头
        _rot = (transform.localRotation.eulerAngles.z > 180 ? -1 : 1) * 20;

        // 转到 ±20°
        transform.localRotation = Quaternion.Euler(0, 0, _rot);
        _rotator.angleVelocity = (_rot * 4);
        Invoke("startdoingrotation", 0.2f);

        // 缓慢接回正确的角度
        _rotator.enabled = true;
    }

    void Update()
    {
        // 如果几乎已经和屏幕平行了
        if (Mathf.Abs(transform.localRotation.eulerAngles.z) < 0.1f)
        {
            _rotator.enabled = false;
        }
    }

    public void startdoingrotation()
    {
        _rotator.angleVelocity = (-_rot / (MoveTime - 0.2f));
    }
}
