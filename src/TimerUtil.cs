using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A timeout or an interval in game time. Each timer is a component on its own object, which
/// goes away with the timer.
/// </summary>
public class TimerUtil : MonoBehaviour
{
    public delegate void FuncT();

    private static List<TimerUtil> _timers = new List<TimerUtil>();

    private FuncT _callback;
    private float _rate;
    private float _nextTime;
    private float _endTime;
    private bool _repeat;
    private bool _stopped;

    /// <summary>
    /// Calls callback once, seconds from now. name names the timer's object.
    /// </summary>
    public static TimerUtil SetTimeout(FuncT callback, float seconds, string name = null)
    {
        return Create(callback, seconds, seconds, false, name);
    }

    /// <summary>
    /// Calls callback every rate seconds until duration seconds have passed (for ever with the
    /// default) or it is stopped. It replaces an interval that already calls callback, so a
    /// callback can set its own next rate.
    /// </summary>
    public static TimerUtil SetInterval(FuncT callback, float rate, float duration = float.PositiveInfinity, string name = null)
    {
        StopInterval(callback);
        return Create(callback, rate, duration, true, name);
    }

    /// <summary>
    /// Stops every timeout and interval that calls callback.
    /// </summary>
    public static void StopInterval(FuncT callback)
    {
        foreach (TimerUtil timer in _timers.ToArray())
        {
            if (timer._callback == callback)
            {
                timer.Destroy();
            }
        }
    }

    private static TimerUtil Create(FuncT callback, float rate, float duration, bool repeat, string name)
    {
        TimerUtil timer = new GameObject(name ?? "TimerUtil").AddComponent<TimerUtil>();
        timer._callback = callback;
        timer._rate = rate;
        timer._nextTime = Time.time + rate;
        timer._endTime = Time.time + duration;
        timer._repeat = repeat;
        _timers.Add(timer);
        return timer;
    }

    /// <summary>
    /// Stops the timer at once and removes its object.
    /// </summary>
    public void Destroy()
    {
        _stopped = true;
        _timers.Remove(this);
        Destroy(gameObject);
    }

    void Update()
    {
        // A small tolerance, so a 1 s timer fires on the frame that reaches 1 s despite rounding.
        if (_stopped || Time.time < _nextTime - 1e-4f)
        {
            return;
        }
        _nextTime += _rate;
        // The timer is done before the call, so the callback may start or stop timers itself.
        if (!_repeat || _nextTime > _endTime + 1e-4f)
        {
            Destroy();
        }
        _callback();
    }

    void OnDestroy()
    {
        _timers.Remove(this);
    }
}
