using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-shot battle timers in game time or in frames, run by one hidden object.
/// </summary>
public class GameTimer : MonoBehaviour
{
    private class Timer
    {
        public Action callback;
        public float time;
        public int frame;
    }

    private static GameTimer _instance;
    private static List<Timer> _timers = new List<Timer>();

    /// <summary>
    /// Calls callback once, seconds from now.
    /// </summary>
    public static void SetTimeout(Action callback, float seconds)
    {
        Add(callback, Time.time + seconds, 0);
    }

    /// <summary>
    /// Calls callback once, frames frames from now.
    /// </summary>
    public static void SetTimeoutByFrame(Action callback, int frames)
    {
        Add(callback, 0f, Time.frameCount + frames);
    }

    /// <summary>
    /// Cancels every pending call of callback.
    /// </summary>
    public static void StopTimer(Action callback)
    {
        for (int i = _timers.Count - 1; i >= 0; i--)
        {
            if (_timers[i].callback == callback)
            {
                _timers.RemoveAt(i);
            }
        }
    }

    private static void Add(Action callback, float time, int frame)
    {
        if (_instance == null)
        {
            _instance = new GameObject("GameTimer").AddComponent<GameTimer>();
        }
        Timer timer = new Timer();
        timer.callback = callback;
        timer.time = time;
        timer.frame = frame;
        _timers.Add(timer);
    }

    void Update()
    {
        foreach (Timer timer in _timers.ToArray())
        {
            // A callback may have cancelled this timer.
            if (!_timers.Contains(timer) || Time.time < timer.time - 1e-4f || Time.frameCount < timer.frame)
            {
                continue;
            }
            _timers.Remove(timer);
            timer.callback();
        }
    }

    // The pending calls end with the object that runs them.
    void OnDestroy()
    {
        _timers.Clear();
    }
}
