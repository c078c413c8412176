// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, local and world position/rotation/scale, Find).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition = Vector3.zero;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            for (Transform t = p; t != null; t = t._parent) if (t == this) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null) _parent._children.Remove(this); else EngineLoop.RemoveRoot(gameObject);
            _parent = p;
            if (p != null) p._children.Add(this); else EngineLoop.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) gameObject.Activated(); else if (was && !now) gameObject.Deactivated();
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }

        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index)
        {
            // A placeholder has the children asked for: by index, the missing ones up to it are
            // made, named by their index.
            while (index >= _children.Count && gameObject.isPlaceholder) AddPlaceholderChild(_children.Count.ToString());
            // Out of range on an object that is not a placeholder, the list indexer throws
            // ArgumentOutOfRangeException, where Unity throws a UnityException saying the child is
            // out of bounds.
            return _children[index];
        }
        public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }

        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string seg in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur._children) if (c.gameObject.name == seg) { next = c; break; }
                // Unlike Unity, which returns null for a missing child, a placeholder makes a
                // child with that name, so every segment of the path resolves.
                if (next == null && cur.gameObject.isPlaceholder) next = cur.AddPlaceholderChild(seg);
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }
        public Transform FindChild(string name) { return Find(name); }
        internal bool FindOwnChild(string name) { foreach (Transform c in _children) if (c.gameObject.name == name) return true; return false; }

        Transform AddPlaceholderChild(string name)
        {
            GameObject go = new GameObject(name, false);
            go.isPlaceholder = true;
            Transform t = go.transform;
            t._parent = this;
            _children.Add(t);
            if (go.activeInHierarchy) go.Activated();
            return t;
        }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Inverse(_parent.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }
        static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public void Translate(Vector3 v) { Translate(v, Space.Self); }
        public void Translate(Vector3 v, Space space) { position += space == Space.World ? v : rotation * v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space space) { Translate(new Vector3(x, y, z), space); }
    }
}
