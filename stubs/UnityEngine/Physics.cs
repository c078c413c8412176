// Stand-in for the Unity engine (UnityEngine): colliders, 2D rigidbody and a 2D ray cast against collider bounds (no physics simulation).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// Unity gives the box around the collider's shape; this base stub gives a zero-size box at
        /// the object's position.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Unlike Unity, rotation is ignored here: the box is only offset and scaled, so a
                // rotated box keeps its unrotated extent; the 2D box and polygon colliders below
                // do the same.
                return new Bounds(transform.position + Vector3.Scale(center, s), Vector3.Scale(size, s));
            }
        }
    }

    // Abstract, as in Unity: a placeholder prefab never makes one of its own, so code that finds no
    // collider adds the shape it wants (a bullet gets BulletPool's 1 x 1 box).
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 center;
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(center, s), Vector3.Scale(size, s));
            }
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        public override Bounds bounds
        {
            get
            {
                if (points == null || points.Length == 0) return base.bounds;
                Vector2 lo = points[0], hi = points[0];
                foreach (Vector2 p in points)
                {
                    lo.x = Mathf.Min(lo.x, p.x); lo.y = Mathf.Min(lo.y, p.y);
                    hi.x = Mathf.Max(hi.x, p.x); hi.y = Mathf.Max(hi.y, p.y);
                }
                Vector3 s = transform.lossyScale;
                Vector3 c = (Vector3)((lo + hi) * 0.5f);
                return new Bounds(transform.position + Vector3.Scale(c, s), Vector3.Scale(hi - lo, s));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public bool isKinematic;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        // Hits every enabled 2D collider on an active object whose bounds the ray crosses, nearest first.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            float len = direction.magnitude;
            if (len == 0) return hits.ToArray();
            Vector2 d = direction / len;
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider2D)))
            {
                Collider2D c = o as Collider2D;
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                // Unity tests each collider's real shape and by default skips the Ignore Raycast
                // layer; this stub tests only the axis-aligned bounds, on any layer.
                Bounds b = c.bounds;
                float near = 0, far = float.PositiveInfinity;
                if (Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far))
                    hits.Add(new RaycastHit2D { collider = c, distance = near });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (d == 0) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            if (t1 > near) near = t1;
            if (t2 < far) far = t2;
            return near <= far;
        }
    }
}
