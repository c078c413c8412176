// Stand-in for the Unity engine (UnityEngine): Object (name, null after Destroy, Destroy, Instantiate, FindObjectsOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int _nextId;
        readonly int _id = ++_nextId;
        internal bool _destroyed;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }
        public HideFlags hideFlags;
        public int GetInstanceID() { return _id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o._destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
        public override int GetHashCode() { return _id; }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            EngineLoop.DeferDestroy(obj);
        }
        /// <summary>
        /// The delay t is ignored and the object is destroyed as if no delay were given, while
        /// Unity waits t seconds first.
        /// </summary>
        public static void Destroy(Object obj, float t) { Destroy(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, while Unity refuses to destroy an asset unless it
        /// is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow() { _destroyed = true; }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> res = new List<Object>();
            foreach (GameObject go in EngineLoop.AllObjects(false))
            {
                if (type.IsInstanceOfType(go)) res.Add(go);
                foreach (Component c in go._components) if (type.IsInstanceOfType(c)) res.Add(c);
            }
            return res.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            if (go != null) return CloneTree(go, null);
            Component comp = original as Component;
            if (comp != null) return CloneTree(comp.gameObject, comp);
            // This is a shallow copy, so list, array and class fields stay shared with the
            // original, while Unity's Instantiate gives the copy its own serialized data.
            Object copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        static Object CloneTree(GameObject original, Component wanted)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyObjects(original, map);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                Component src = kv.Key as Component;
                if (src != null && !(src is Transform)) CopyFields(src, (Component)kv.Value, map);
            }
            Transform t = root.transform;
            t._localPosition = original.transform.position;
            t._localRotation = original.transform.rotation;
            t._localScale = original.transform._localScale;
            EngineLoop.AddRoot(root);
            if (root.activeInHierarchy) root.Activated();
            return wanted != null ? map[wanted] : root;
        }

        static GameObject CopyObjects(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            map[src] = go;
            go._activeSelf = src._activeSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            go.isPlaceholder = src.isPlaceholder;
            map[src.transform] = go.transform;
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Behaviour b = n as Behaviour;
                if (b != null) b._enabled = ((Behaviour)c)._enabled;
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform ct in src.transform._children)
            {
                GameObject child = CopyObjects(ct.gameObject, map);
                Transform nt = child.transform;
                nt._localPosition = ct._localPosition;
                nt._localRotation = ct._localRotation;
                nt._localScale = ct._localScale;
                nt._parent = go.transform;
                go.transform._children.Add(nt);
            }
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> _fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static List<FieldInfo> CopyableFields(Type type)
        {
            List<FieldInfo> list;
            if (_fieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly) list.Add(f);
            _fieldCache[type] = list;
            return list;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopyableFields(src.GetType()))
                f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (o != null) { Object n; return map.TryGetValue(o, out n) ? n : v; }
            Array arr = v as Array;
            if (arr != null && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = v as IList;
            if (list != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)
                && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return v;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The instance is made with new T() and receives no Awake or OnEnable call, while Unity's
        /// CreateInstance sends both messages.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class TextAsset : Object
    {
        byte[] _bytes = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { _bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; _bytes = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(_bytes); } }
        public byte[] bytes { get { return _bytes; } }
    }
}
