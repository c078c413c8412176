/*
 * Plays a countdown effect of a given length. Setting time starts matching rotations on four
 * circles and four arrows. Update counts that time down each frame, then plays a hide animation on
 * both circle groups and destroys its own GameObject half a second later. The circle angle is time
 * times the fixed velocity, so a 4 s effect turns 30 degrees.
 */
using UnityEngine;

/// <summary>
/// 时间特效逻辑
/// </summary>
public class BulletTimeEffect : BaseMono
{
    private float _time;
    public float time
    {
        get
        {
            return _time;
        }
        set
        {
            _time = value;
            // Setting time restarts the whole effect from this value. Unity also calls Start once
            // before the first Update, which reruns the setup with the current time.
            Start();
        }
    }

    private float _curTime;

    enum EffState
    {
        Playing,
        Stopping,
        Stopped,
    }
    private EffState _state = EffState.Stopped;

    public GameObject CircleLeft;
    public GameObject CircleRight;


    public TimeCircle InnerCircle;
    public TimeCircle OutterCircle;
    public TimeCircle InnerCircleRight;
    public TimeCircle OutterCircleRight;


    public TimeArrow UpArrow;
    public TimeArrow DownArrow;
    public TimeArrow UpArrowRight;
    public TimeArrow DownArrowRight;
    private void Start()
    {
        float vel = 7.5f;// 这里必须硬编码，这个数不能变
        float circleA = time * vel;

        BeginCurcleRotation(circleA, vel);

        UpArrow.StartRotate(time);
        DownArrow.StartRotate(time);
        UpArrowRight.StartRotate(time);
        DownArrowRight.StartRotate(time);
        _curTime = time;
        _state = EffState.Playing;
        Debug.Log("子弹时间：" + _curTime + "   角度：" + circleA);
    }

    private void Update()
    {
        switch (_state)
        {
            case EffState.Playing:
                _curTime -= Time.deltaTime;
                if (_curTime <= 0)
                {
                    // _curTime is reused as a 0.5 s wait so the hide animations can play before
                    // the object is destroyed.
                    _curTime = 0.5f;

                    CircleLeft.GetComponent<Animator>().Play("TimeCircleLeftHide");
                    CircleRight.GetComponent<Animator>().Play("TimeCircleLeftHide");

                    _state = EffState.Stopping;
                }
                break;

            case EffState.Stopping:
                _curTime -= Time.deltaTime;
                if (_curTime <= 0)
                {
                    _state = EffState.Stopped;
                    Destroy(gameObject);
                }
                break;
        }
    }

    private void BeginCurcleRotation(float circleA, float circleV)
    {

        InnerCircle.StartRotate(circleA, circleV);
        InnerCircleRight.StartRotate(circleA, circleV);
        OutterCircle.StartRotate(circleA, circleV);
        OutterCircleRight.StartRotate(circleA, circleV);
    }
}
