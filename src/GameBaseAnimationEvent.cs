using UnityEngine;

/// <summary>
/// Tells when the animation of its object has ended: the animation plays each time the object is
/// turned on, and OnEnd is raised once when it is over. The length belongs to the art; without it
/// the animation lasts one second.
/// </summary>
public class GameBaseAnimationEvent : MonoBehaviour
{
    public delegate void AnimationEventHandler(GameBaseAnimationEvent animEvt);

    public event AnimationEventHandler OnEnd;

    public float length = 1f;

    private float _time;
    private bool _playing;

    void OnEnable()
    {
        _time = 0;
        _playing = true;
    }

    void Update()
    {
        if (!_playing)
        {
            return;
        }
        _time += Time.deltaTime;
        if (_time >= length)
        {
            AnimationEnd();
        }
    }

    /// <summary>
    /// The end event of the animation.
    /// </summary>
    public void AnimationEnd()
    {
        _playing = false;
        if (OnEnd != null)
        {
            OnEnd(this);
        }
    }
}
