// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (messages by name, coroutines, Invoke) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal bool _done;
        internal object _wait;
        internal int _waitFrame;
        internal double _waitUntil;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started, _live;

        internal override void OnActivated()
        {
            if (!_awoken)
            {
                _awoken = true;
                EngineLoop.Register(this);
                Messages.Call(this, "Awake");
                if (_destroyed || !_gameObject.activeInHierarchy) return;
            }
            if (_enabled && !_live) { _live = true; Messages.Call(this, "OnEnable"); }
        }
        internal override void OnDeactivated()
        {
            if (_live) { _live = false; Messages.Call(this, "OnDisable"); }
            StopAllCoroutines();
        }
        internal override void EnabledChanged()
        {
            if (!_awoken) return;
            if (_enabled && !_live) { _live = true; Messages.Call(this, "OnEnable"); }
            else if (!_enabled && _live) { _live = false; Messages.Call(this, "OnDisable"); }
        }
        internal override void DestroyComponent(bool wasActive)
        {
            if (_live) { _live = false; Messages.Call(this, "OnDisable"); }
            StopAllCoroutines();
            CancelInvoke();
            if (_awoken) Messages.Call(this, "OnDestroy");
            base.DestroyComponent(wasActive);
        }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            Coroutine co = new Coroutine();
            co._owner = this;
            co._routine = routine;
            if (_destroyed || !_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                co._done = true;
                return co;
            }
            EngineLoop.AddCoroutine(co);
            EngineLoop.Step(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null));
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopCoroutines(this, routine, null, null); }
        public void StopCoroutine(IEnumerator routine) { if (routine != null) EngineLoop.StopCoroutines(this, null, routine, null); }
        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, null, null, methodName); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null, null, null); }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
    }

    // Finds and calls the engine messages (Awake, Start, Update, ...) by name, on any access level.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> _cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        static MethodInfo[] Lookup(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!_cache.TryGetValue(type, out byName)) _cache[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
            byName[name] = found = list.ToArray();
            return found;
        }

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            MethodInfo[] ms = Lookup(type, name);
            foreach (MethodInfo m in ms) if (m.GetParameters().Length == argCount) return m;
            return ms.Length > 0 ? ms[0] : null;
        }

        internal static bool Has(MonoBehaviour mb, string name) { return Lookup(mb.GetType(), name).Length > 0; }

        internal static void Call(MonoBehaviour mb, string name) { Send(mb, name, null, false); }

        internal static bool Send(MonoBehaviour mb, string name, object arg) { return Send(mb, name, arg, true); }

        static bool Send(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            MethodInfo[] ms = Lookup(mb.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo m = null;
            if (withArg && arg != null)
                foreach (MethodInfo c in ms)
                {
                    ParameterInfo[] ps = c.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) { m = c; break; }
                }
            if (m == null) foreach (MethodInfo c in ms) if (c.GetParameters().Length == 0) { m = c; break; }
            if (m == null) m = ms[0];
            ParameterInfo[] p = m.GetParameters();
            object[] args = null;
            if (p.Length == 1)
            {
                object a = arg;
                if (a == null && p[0].ParameterType.IsValueType) a = Activator.CreateInstance(p[0].ParameterType);
                else if (a != null && !p[0].ParameterType.IsInstanceOfType(a))
                {
                    try { a = Convert.ChangeType(a, p[0].ParameterType); }
                    catch (Exception) { Debug.LogError("SendMessage " + name + ": argument does not fit " + m); return true; }
                }
                args = new object[] { a };
            }
            try
            {
                IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
                if (routine != null && !mb._destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { EngineLoop.LogException(e.InnerException ?? e); }
            return true;
        }
    }
}
