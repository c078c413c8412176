using UnityEngine;
using System.Collections;

/// <summary>
/// Flashes an object by ping-ponging its colour toward TargetColor over T seconds. A timed or
/// manual stop clears the tween and then, after another T seconds, sets every renderer's material
/// colour back to white. FlashObject falls back to this GameObject in Start. OnGUI adds test
/// buttons that flash for 5 seconds or stop.
/// </summary>
public class FlashColor : MonoBehaviour {
    public GameObject FlashObject;
    public float      T       = 0.1f;
    public Color      TargetColor = Color.red;

    void Start()
    {
        if (FlashObject == null) FlashObject = this.gameObject;
    }

    void Update()
    {

    }

    public void Flash(float time = 0)
    {
        ColorTween.ColorTo(FlashObject, TargetColor, T, ColorTween.LoopType.Pingpong);
        // A time of 0 or less flashes until Stop is called.
        if (time > 0) StartCoroutine(Stop(time));
    }

    IEnumerator ResetColor()
    {
        yield return new WaitForSeconds(T);
        VisitHelper.visitAllCom<Renderer>(FlashObject, renderer =>
        {
            renderer.material.color = Color.white;
        });
    }

    IEnumerator Stop(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        ColorTween.Clear(FlashObject);
        StartCoroutine(ResetColor());
    }

    /// <summary>
    /// Resolves to the float overload with zero delay, so clearing happens at once and the white
    /// reset follows after T seconds.
    /// </summary>
    public void Stop()
    {
        StartCoroutine(Stop(0));
    }

    void OnGUI()
    {
        if (GUILayout.Button("闪烁"))
        {
            Flash(5f);
        }

        if (GUILayout.Button("停止"))
        {
            Stop();
        }
    }

}
