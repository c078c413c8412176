// Stand-in for the Unity engine (UnityEngine): the 2D trigger messages of the physics step (OnTriggerEnter2D/Stay2D/Exit2D between overlapping collider bounds; no forces).
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class TriggerStep
    {
        struct Pair
        {
            public Collider2D a, b;
            public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }
        }

        static readonly List<Pair> _touching = new List<Pair>();

        // As Unity: a pair counts when one of the two is a trigger and one of their objects has a
        // Rigidbody2D; the messages go to the behaviours of both objects, each told the other's collider.
        internal static void Run()
        {
            List<Collider2D> all = new List<Collider2D>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider2D)))
            {
                Collider2D c = o as Collider2D;
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) all.Add(c);
            }
            List<Pair> now = new List<Pair>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (!HasBody(a.gameObject) && !HasBody(b.gameObject)) continue;
                    if (Overlap(a.bounds, b.bounds)) now.Add(new Pair(a, b));
                }
            List<Pair> before = new List<Pair>(_touching);
            _touching.Clear();
            _touching.AddRange(now);
            foreach (Pair p in now)
                Send(p, Contains(before, p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (Pair p in before)
                if (!Contains(now, p) && p.a && p.b && !p.a._destroyed && !p.b._destroyed) Send(p, "OnTriggerExit2D");
        }

        internal static void Reset() { _touching.Clear(); }

        static bool HasBody(GameObject go)
        {
            foreach (Component c in go._components) if (c is Rigidbody2D && !c._destroyed) return true;
            return false;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }

        static bool Contains(List<Pair> list, Pair p)
        {
            foreach (Pair q in list) if (q.a == p.a && q.b == p.b) return true;
            return false;
        }

        static void Send(Pair p, string message)
        {
            SendTo(p.a.gameObject, message, p.b);
            SendTo(p.b.gameObject, message, p.a);
        }

        static void SendTo(GameObject go, string message, Collider2D other)
        {
            if (go._destroyed || other._destroyed) return;
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                // As Unity, disabled behaviours hear them too.
                if (mb != null && !mb._destroyed) Messages.Send(mb, message, other);
            }
        }
    }
}
