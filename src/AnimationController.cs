using System;
using UnityEngine;

/// <summary>
/// Plays the movie of a HUD piece (the wave bar) on its own timeline: GoToAndPlay starts it at a
/// time in seconds, and OnMovieEnd is raised once when it reaches its length. Show and Hide turn
/// the piece on and off. The length belongs to the art; without it the movie lasts one second.
/// </summary>
public class AnimationController : MonoBehaviour
{
    public float length = 1f;

    public event Action OnMovieEnd;

    private float _time;
    private bool _playing;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        _playing = false;
        gameObject.SetActive(false);
    }

    public void GoToAndPlay(float time)
    {
        _time = time;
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
            _time = length;
            _playing = false;
            if (OnMovieEnd != null)
            {
                OnMovieEnd();
            }
        }
    }
}
