/*
 * Flashes the screen by switching a ScreenColor's tint between TargetColor and black. Two
 * coroutines restart each other until the flash time passes, then Stop removes the ScreenColor.
 */
using UnityEngine;
using System.Collections;

public class ScreenFlash : MonoBehaviour
{
	public Color TargetColor;
	public float Frequance;

	protected ScreenColor _screenColor;

	protected float _flashTime;

	protected float _startTime;

	protected bool _playing;

	public void Flash (float time)
	{
		_screenColor = GetComponent<ScreenColor> ();
		if (_screenColor == null) {
			_screenColor = gameObject.AddComponent<ScreenColor> ();

		}

		_startTime = Time.time;
		_flashTime = time;
		_playing = true;

		StartCoroutine (ChangeColor ());
	}

	private IEnumerator ChangeColor ()
	{
		_screenColor.curColor = TargetColor;
		// Each half waits 1 / (4 * Frequance) seconds; with Frequance 2 that is 0.125 s, so a full
		// color-and-black cycle takes 0.25 s.
		yield return new WaitForSeconds (1f / (4f * Frequance));

		// continue flashing until time out
		if (_playing && Time.time - _startTime < _flashTime) {
			StartCoroutine (ResetColor ());
		} else {
			Stop();
		}
	}

	private IEnumerator ResetColor ()
	{
		_screenColor.curColor = Color.black;
		yield return new WaitForSeconds (1f / (4f * Frequance));

		if (_playing && Time.time - _startTime < _flashTime) {
			StartCoroutine (ChangeColor ());
		} else {
			Stop();
		}
	}

    private void Stop()
    {
        _screenColor.curColor = Color.black;
        _playing = false;
        Destroy(_screenColor);
    }
}
