// Stand-in for the Unity engine (UnityEngine): the frame loop the host and the tests drive (messages, coroutines, invokes, destroys).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float rate; }

        public static float FrameTime = 1f / 30f;
        public static Action onReset;

        static readonly List<GameObject> _roots = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        static readonly List<Object> _pendingDestroy = new List<Object>();

        public static void Tick(float seconds)
        {
            Time.Advance(seconds);
            StartPending();
            TriggerStep.Run();
            foreach (MonoBehaviour mb in _behaviours.ToArray())
                if (mb._live && !mb._destroyed && mb._started) Messages.Call(mb, "Update");
            foreach (InvokeEntry e in _invokes.ToArray())
            {
                if (!_invokes.Contains(e) || e.due > Time._time + 1e-6) continue;
                if (e.owner._destroyed) { _invokes.Remove(e); continue; }
                if (e.rate > 0) e.due += e.rate; else _invokes.Remove(e);
                Messages.Call(e.owner, e.method);
            }
            foreach (Coroutine co in _coroutines.ToArray())
                if (!co._done && !(co._wait is WaitForEndOfFrame) && Ready(co)) Step(co);
            // Behaviours added during this frame start before its LateUpdate and end of frame, as in Unity.
            StartPending();
            foreach (MonoBehaviour mb in _behaviours.ToArray())
                if (mb._live && !mb._destroyed && mb._started) Messages.Call(mb, "LateUpdate");
            StartPending();
            foreach (Coroutine co in _coroutines.ToArray())
                if (!co._done && co._wait is WaitForEndOfFrame) Step(co);
            // Pending destroys run here after the end-of-frame coroutines. Unity destroys objects
            // after the current Update loop and before rendering, so they are already gone when
            // WaitForEndOfFrame resumes.
            while (_pendingDestroy.Count > 0)
            {
                Object[] list = _pendingDestroy.ToArray();
                _pendingDestroy.Clear();
                foreach (Object o in list) if (!o._destroyed) o.DestroyNow();
            }
            _behaviours.RemoveAll(mb => mb._destroyed);
        }

        static void StartPending()
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
                if (mb._live && !mb._destroyed && !mb._started) { mb._started = true; Messages.Call(mb, "Start"); }
        }

        public static void Run(float seconds)
        {
            double end = Time._time + seconds;
            while (Time._time < end - 1e-5) Tick(FrameTime);
        }

        public static void Reset()
        {
            foreach (GameObject go in _roots.ToArray()) go.DestroyNow();
            _roots.Clear(); _behaviours.Clear(); _coroutines.Clear(); _invokes.Clear(); _pendingDestroy.Clear();
            Time.Reset();
            TriggerStep.Reset();
            PlayerPrefs.DeleteAll();
            Application.lastOpenedURL = null;
            Resources.ClearCache();
            if (onReset != null) onReset();
        }

        internal static void LogException(Exception e) { Debug.LogError(e.ToString()); }

        internal static void AddRoot(GameObject go) { if (!_roots.Contains(go)) _roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { _roots.Remove(go); }
        internal static GameObject[] Roots() { return _roots.ToArray(); }
        internal static List<GameObject> AllObjects(bool activeOnly)
        {
            List<GameObject> res = new List<GameObject>();
            foreach (GameObject go in _roots.ToArray()) Walk(go, activeOnly, res);
            return res;
        }
        static void Walk(GameObject go, bool activeOnly, List<GameObject> res)
        {
            if (go._destroyed || (activeOnly && !go._activeSelf)) return;
            res.Add(go);
            foreach (Transform t in go.transform._children) Walk(t.gameObject, activeOnly, res);
        }

        internal static void Register(MonoBehaviour mb) { _behaviours.Add(mb); }
        internal static void DeferDestroy(Object o) { if (!_pendingDestroy.Contains(o)) _pendingDestroy.Add(o); }

        internal static void AddCoroutine(Coroutine co) { _coroutines.Add(co); }
        static void Finish(Coroutine co) { co._done = true; _coroutines.Remove(co); }

        internal static void Step(Coroutine co)
        {
            try
            {
                if (!co._routine.MoveNext()) { Finish(co); return; }
            }
            catch (Exception e) { Finish(co); LogException(e); return; }
            if (co._done) return;
            object y = co._routine.Current;
            co._waitFrame = Time.frameCount;
            WaitForSeconds w = y as WaitForSeconds;
            if (w != null) co._waitUntil = Time._time + w._seconds;
            IEnumerator nested = y as IEnumerator;
            if (nested != null && !co._owner._destroyed) y = co._owner.StartCoroutine(nested);
            co._wait = y;
        }

        static bool Ready(Coroutine co)
        {
            if (co._owner._destroyed || !co._owner.gameObject.activeInHierarchy) { Finish(co); return false; }
            object w = co._wait;
            if (w is WaitForSeconds) return Time.frameCount > co._waitFrame && Time._time >= co._waitUntil - 1e-5;
            if (w is WWW) { ((WWW)w).WaitDone(); return ((WWW)w).isDone; }
            if (w is Coroutine) return ((Coroutine)w)._done;
            return Time.frameCount > co._waitFrame;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine co, IEnumerator routine, string name)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._owner != owner) continue;
                if (co != null && c != co) continue;
                if (routine != null && c._routine != routine) continue;
                if (name != null && !c._routine.GetType().Name.StartsWith("<" + name + ">")) continue;
                Finish(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = owner; e.method = method; e.due = Time._time + delay; e.rate = rate;
            _invokes.Add(e);
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in _invokes) if (e.owner == (object)owner && (method == null || e.method == method)) return true;
            return false;
        }
    }
}
