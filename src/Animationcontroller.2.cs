using UnityEngine;

/// <summary>
/// The sluice-gate loading movie: percent (0 to 1) is how far it has closed, set as the battle
/// loads; ReversePlay opens it again, from where it is back to 0, in reverseTime seconds.
/// </summary>
public class Animationcontroller : MonoBehaviour
{
    public float reverseTime = 1f;

    private float _percent;
    private bool _reversing;

    public float percent
    {
        get { return _percent; }
        set
        {
            _reversing = false;
            _percent = Mathf.Clamp01(value);
        }
    }

    public void ReversePlay()
    {
        _reversing = true;
    }

    void Update()
    {
        if (!_reversing)
        {
            return;
        }
        _percent -= Time.deltaTime / reverseTime;
        if (_percent <= 0)
        {
            _percent = 0;
            _reversing = false;
        }
    }
}
