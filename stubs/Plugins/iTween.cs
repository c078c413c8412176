// Stand-in for the iTween plugin: tweens position/scale/rotation/alpha/a value over game time, then calls its oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuint, easeOutExpo, easeOutBounce }
    enum Kind { Move, MoveAdd, Scale, Rotate, Fade, Value }

    Kind kind;
    Hashtable args;
    bool islocal, started, stopped;
    float time = 1, delay, elapsed;
    EaseType easetype = EaseType.easeOutExpo;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
    public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveAdd, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Hash("scale", scale, "time", time), Kind.Scale, false); }
    public static void ScaleFrom(GameObject target, Vector3 scale, float time) { Launch(target, Hash("scale", scale, "time", time), Kind.Scale, true); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, false); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) { t.stopped = true; Destroy(t); }
    }

    static void Launch(GameObject target, Hashtable args, Kind kind, bool fromArgs)
    {
        // Each call adds another component, so two tweens of one kind on an object run together.
        // iTween stops the older one of the same kind.
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        // Only time, delay, easetype and islocal are read. iTween's speed, looptype and onstart
        // arguments have no effect here.
        if (args.Contains("time")) t.time = Num("time", args);
        if (args.Contains("delay")) t.delay = Num("delay", args);
        if (args.Contains("easetype")) t.easetype = (EaseType)args["easetype"];
        t.islocal = args.Contains("islocal") && (bool)args["islocal"];
        if (fromArgs)
        {
            // The given values are the start; the current ones are the end.
            t.Begin();
            Vector3 v = t.from; t.from = t.to; t.to = v;
            t.Apply(0);
        }
    }

    static float Num(string key, Hashtable args) { return Convert.ToSingle(args[key]); }

    float Current()
    {
        if (kind == Kind.Fade)
        {
            Renderer r = GetComponentInChildren<Renderer>();
            return r != null ? r.material.color.a : 1;
        }
        return kind == Kind.Value ? Num("from", args) : 0;
    }

    Vector3 CurrentVector()
    {
        switch (kind)
        {
            case Kind.Move: return islocal ? transform.localPosition : transform.position;
            case Kind.MoveAdd: return transform.position;
            case Kind.Scale: return transform.localScale;
            case Kind.Rotate: return islocal ? transform.localEulerAngles : transform.eulerAngles;
        }
        return new Vector3(Current(), 0, 0);
    }

    void Begin()
    {
        started = true;
        from = CurrentVector();
        to = from;
        if (kind == Kind.Fade || kind == Kind.Value)
        {
            // Values are read as one number, so a Vector3 or Color given to ValueTo throws here,
            // where iTween would tween it.
            to.x = Num(kind == Kind.Value ? "to" : args.Contains("alpha") ? "alpha" : "amount", args);
            return;
        }
        string whole = kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : kind == Kind.Rotate ? "rotation" : "amount";
        if (args.Contains(whole)) to = kind == Kind.MoveAdd ? from + (Vector3)args[whole] : (Vector3)args[whole];
        float add = kind == Kind.MoveAdd ? 1 : 0;
        if (args.Contains("x")) to.x = from.x * add + Num("x", args);
        if (args.Contains("y")) to.y = from.y * add + Num("y", args);
        if (args.Contains("z")) to.z = from.z * add + Num("z", args);
    }

    void Update()
    {
        if (stopped) return;
        if (delay > 0) { delay -= Time.deltaTime; if (delay > 0) return; }
        if (!started) Begin();
        elapsed += Time.deltaTime;
        float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
        Apply(Ease(t));
        if (t < 1) return;
        stopped = true;
        Destroy(this);
        Callback("oncomplete", args["oncompleteparams"]);
    }

    void Apply(float t)
    {
        Vector3 v = from + (to - from) * t;
        switch (kind)
        {
            case Kind.Move: if (islocal) transform.localPosition = v; else transform.position = v; break;
            case Kind.MoveAdd: transform.position = v; break;
            case Kind.Scale: transform.localScale = v; break;
            case Kind.Rotate:
                v = new Vector3(LerpAngle(from.x, to.x, t), LerpAngle(from.y, to.y, t), LerpAngle(from.z, to.z, t));
                if (islocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
                break;
            case Kind.Fade:
                foreach (Renderer r in GetComponentsInChildren<Renderer>())
                {
                    Color c = r.material.color; c.a = v.x; r.material.color = c;
                }
                break;
            case Kind.Value: Callback("onupdate", v.x); break;
        }
    }

    void Callback(string name, object param)
    {
        string method = args[name] as string;
        if (method == null) return;
        GameObject target = args[name + "target"] as GameObject ?? gameObject;
        if (param != null) target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
        else target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }

    static float LerpAngle(float a, float b, float t)
    {
        float d = ((b - a) % 360 + 540) % 360 - 180;
        return a + d * t;
    }

    float Ease(float t)
    {
        switch (easetype)
        {
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
            case EaseType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
        return t;
    }
}
