// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, Find, placeholders for missing prefabs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isAsset;
        Transform _transform;
        public int layer;
        public string tag = "Untagged";
        public bool isPlaceholder;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool addToScene)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            if (addToScene) EngineLoop.AddRoot(this);
        }
        // Told of each placeholder prefab as it loads: the host gives one the children that code finds
        // by bare name (GameObject.Find), as a start scene's objects.
        public static event Action<GameObject> placeholderLoaded;
        internal static GameObject Placeholder(string name)
        {
            GameObject go = new GameObject(name, false);
            go._isAsset = true;
            go.isPlaceholder = true;
            if (placeholderLoaded != null) placeholderLoaded(go);
            return go;
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || _isAsset) return false;
                for (Transform t = _transform; t != null; t = t._parent)
                    if (!t.gameObject._activeSelf || t.gameObject._isAsset) return false;
                return true;
            }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (_destroyed || value == _activeSelf) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Activated();
            else if (was && !now) Deactivated();
        }

        internal void Activated()
        {
            foreach (Component c in _components.ToArray()) c.OnActivated();
            foreach (Transform t in _transform._children.ToArray())
                if (t.gameObject._activeSelf) t.gameObject.Activated();
        }
        internal void Deactivated()
        {
            foreach (Component c in _components.ToArray()) c.OnDeactivated();
            foreach (Transform t in _transform._children.ToArray())
                if (t.gameObject._activeSelf) t.gameObject.Deactivated();
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) c.OnActivated();
            return c;
        }

        /// <summary>
        /// Unity's GetComponent gives null for a type the object lacks. A placeholder here instead
        /// makes, attaches and returns a new component of any concrete Component type except the
        /// two named, so later calls find that same one through the loop above.
        /// </summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            // Not an event listener or a typewriter: the code adds those itself (UIEventListener.Get,
            // AddComponent<TypewriterEffect> when GetComponent finds none, hooking its end there).
            if (isPlaceholder && !_destroyed && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type) && type != typeof(global::UIEventListener) && type != typeof(global::TypewriterEffect))
            {
                // The component the unwritten prefab has: its public object fields are set, as the
                // prefab would set them, to the prefab's children of the same names.
                // A child made for a field that Awake then points elsewhere is taken away again.
                Component c = (Component)Activator.CreateInstance(type, true);
                Attach(c);
                List<System.Reflection.FieldInfo> wired = new List<System.Reflection.FieldInfo>();
                List<GameObject> made = new List<GameObject>();
                foreach (System.Reflection.FieldInfo f in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                {
                    // Fields declared in the engine assembly, fields of the component's own type,
                    // and fields some method of the class stores into are left alone. Collections
                    // go to FillList before the null check, since a class can create them empty.
                    if (f.DeclaringType.Assembly == typeof(GameObject).Assembly || f.FieldType == type || SetsItself(f)) continue;
                    if (FillList(f, c)) continue;
                    if (f.GetValue(c) != null) continue;
                    if (f.FieldType != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract)) continue;
                    bool had = transform.FindOwnChild(f.Name);
                    GameObject child = transform.Find(f.Name).gameObject;
                    f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)child : child.GetComponent(f.FieldType));
                    if (!had) { wired.Add(f); made.Add(child); }
                }
                // On a placeholder that is still the loaded asset, activeInHierarchy is false, so
                // OnActivated is not run here and each made child is still wired when checked
                // below.
                if (activeInHierarchy) c.OnActivated();
                for (int i = 0; i < wired.Count; i++)
                {
                    object v = wired[i].GetValue(c);
                    GameObject now = v is Component ? ((Component)v).gameObject : v as GameObject;
                    if (now != made[i]) { made[i].transform.parent = null; Object.Destroy(made[i]); }
                }
                return c;
            }
            return null;
        }
        // A list or array of objects that the prefab fills (left empty, or sized with no items, by the
        // class): its count is art, so the placeholder gives it ListSlots children of a child of the
        // field's name ("Rewards/0".."Rewards/3"); four is the most slots the game's code names.
        const int ListSlots = 4;
        bool FillList(System.Reflection.FieldInfo f, Component c)
        {
            Type item = f.FieldType.IsArray ? f.FieldType.GetElementType()
                : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : null;
            if (item == null) return false;
            if (item != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(item) || item.IsAbstract)) return true;
            System.Collections.IList list = (System.Collections.IList)f.GetValue(c);
            if (list == null) { list = f.FieldType.IsArray ? (System.Collections.IList)Array.CreateInstance(item, ListSlots) : (System.Collections.IList)Activator.CreateInstance(f.FieldType); f.SetValue(c, list); }
            if (!f.FieldType.IsArray && (list.Count > 0 || AddsItself(f))) return true;
            Transform holder = transform.Find(f.Name);
            // An array keeps its length and only its null slots are filled. For one the class
            // sized 2 with slot 0 set, only slot 1 is filled, from the holder's child at index 1.
            // A null array is first made ListSlots long, and an empty list gets ListSlots items.
            int count = f.FieldType.IsArray ? list.Count : ListSlots;
            for (int i = 0; i < count; i++)
            {
                if (f.FieldType.IsArray && list[i] != null) continue;
                GameObject child = holder.GetChild(i).gameObject;
                object v = item == typeof(GameObject) ? (object)child : child.GetComponent(item);
                if (f.FieldType.IsArray) list[i] = v; else list.Add(v);
            }
            return true;
        }
        // A list that its own class adds to (an Add call right after the field is loaded) is one that
        // the prefab leaves empty.
        static bool AddsItself(System.Reflection.FieldInfo field)
        {
            foreach (KeyValuePair<System.Reflection.MethodBase, byte[]> body in Bodies(field.DeclaringType))
            {
                byte[] il = body.Value;
                for (int i = 0; i + 4 < il.Length; i++)
                {
                    if (il[i] != 0x7B || BitConverter.ToInt32(il, i + 1) != field.MetadataToken) continue;
                    // field[index] (a short index load, then get_Item) reads an element: what an Add
                    // after it adds to is another list.
                    int k = i + 5 + (il[i + 5] == 0x11 || il[i + 5] == 0x0E || il[i + 5] == 0x1F ? 2 : 1);
                    System.Reflection.MethodBase read = Called(body.Key, il, k);
                    if (read != null && read.Name == "get_Item") continue;
                    for (int j = i + 5; j + 4 < il.Length && j < i + 30; j++)
                    {
                        System.Reflection.MethodBase called = Called(body.Key, il, j);
                        if (called != null && called.Name == "Add" && called.DeclaringType == field.FieldType) return true;
                    }
                }
            }
            return false;
        }
        // A field that its own class assigns is not one that the prefab sets: true when some method of
        // the declaring class (or of a class nested in it, as lambdas are) stores into the field.
        static bool SetsItself(System.Reflection.FieldInfo field)
        {
            List<Type> types = new List<Type> { field.DeclaringType };
            types.AddRange(field.DeclaringType.GetNestedTypes(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic));
            foreach (Type t in types)
                foreach (KeyValuePair<System.Reflection.MethodBase, byte[]> body in Bodies(t))
                    for (int i = 0; i + 4 < body.Value.Length; i++)
                        if (body.Value[i] == 0x7D && BitConverter.ToInt32(body.Value, i + 1) == field.MetadataToken) return true;
            return false;
        }
        // The IL of each method that the type itself declares.
        static IEnumerable<KeyValuePair<System.Reflection.MethodBase, byte[]>> Bodies(Type type)
        {
            foreach (System.Reflection.MethodBase m in type.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly))
            {
                System.Reflection.MethodBody body = m.GetMethodBody();
                byte[] il = body == null ? null : body.GetILAsByteArray();
                if (il != null) yield return new KeyValuePair<System.Reflection.MethodBase, byte[]>(m, il);
            }
        }
        // The method that a callvirt at that offset calls, or null when none is there.
        static System.Reflection.MethodBase Called(System.Reflection.MethodBase m, byte[] il, int at)
        {
            if (at + 4 >= il.Length || il[at] != 0x6F) return null;
            try { return m.Module.ResolveMethod(BitConverter.ToInt32(il, at + 1), m.DeclaringType.GetGenericArguments(), null); }
            catch (ArgumentException) { return null; }
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in _components)
                if (!c._destroyed && c.GetType().Name == type) return c;
            // A placeholder answers the name as it answers the type (GetComponent<T>).
            if (isPlaceholder && !_destroyed)
                foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (Type t in a.GetTypes())
                        if (t.Name == type && typeof(Component).IsAssignableFrom(t)) return GetComponent(t);
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> res = new List<T>();
            foreach (Component c in _components) if (!c._destroyed && c is T) res.Add((T)(object)c);
            return res.ToArray();
        }
        public Component[] GetComponents(Type type)
        {
            List<Component> res = new List<Component>();
            foreach (Component c in _components) if (!c._destroyed && type.IsInstanceOfType(c)) res.Add(c);
            return res.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            // Where Unity gives null, this makes the component on the placeholder itself. An
            // engine type still gets null.
            if (all.Length == 0 && isPlaceholder && typeof(T).Assembly != typeof(GameObject).Assembly)
                // The game's own script that the unwritten prefab has on one of its children: the
                // placeholder carries it itself.
                return GetComponent<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public Component GetComponentInChildren(Type type)
        {
            List<Component> res = new List<Component>();
            Collect(this, type, false, res);
            return res.Count > 0 ? res[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> res = new List<Component>();
            Collect(this, typeof(T), includeInactive, res);
            // An unwritten Spine prefab carries its skeleton for whoever looks for it.
            if (res.Count == 0 && isPlaceholder && typeof(Spine.Unity.SkeletonRenderer).IsAssignableFrom(typeof(T))) res.Add(GetComponent(typeof(T)));
            T[] arr = new T[res.Count];
            for (int i = 0; i < arr.Length; i++) arr[i] = (T)(object)res[i];
            return arr;
        }
        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> res)
        {
            if (go._destroyed || (!includeInactive && !go.activeInHierarchy)) return;
            foreach (Component c in go._components) if (!c._destroyed && type.IsInstanceOfType(c)) res.Add(c);
            foreach (Transform t in go._transform._children) Collect(t.gameObject, type, includeInactive, res);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in _components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb._destroyed && Messages.Send(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Light light { get { return GetComponent<Light>(); } }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int i = path.IndexOf('/');
                string first = i < 0 ? path : path.Substring(0, i);
                foreach (GameObject root in EngineLoop.Roots())
                {
                    if (root.name != first || !root.activeInHierarchy) continue;
                    if (i < 0) return root;
                    Transform t = root.transform.Find(path.Substring(i + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in EngineLoop.AllObjects(true))
                if (go.name == name) return go;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws. Any
        /// string matches an object whose tag field was set to it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.AllObjects(true))
                if (go.tag == tag) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        internal override void DestroyNow()
        {
            if (_destroyed) return;
            bool wasActive = activeInHierarchy;
            foreach (Transform t in _transform._children.ToArray()) t.gameObject.DestroyNow();
            foreach (Component c in _components.ToArray())
                if (!(c is Transform)) c.DestroyComponent(wasActive);
            if (_transform._parent != null) _transform._parent._children.Remove(_transform);
            else EngineLoop.RemoveRoot(this);
            _transform._destroyed = true;
            _destroyed = true;
        }
    }
}
