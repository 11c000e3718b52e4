// Stand-in for the Unity engine's 2D physics (not Unity's code), plain: circle and axis-aligned
// box colliders, rigidbodies moved once a fixed step with linear drag and no gravity, raycasts,
// circle overlaps and trigger messages. No solid collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 center { get { return transform.position; } }
        internal virtual bool Contains(Vector2 p) { return false; }
        internal virtual bool Overlaps(Vector2 c, float r) { return false; }
        internal virtual bool Overlaps(Collider2D other) { return false; }
        // Distance along the ray to the first point of the shape, or -1.
        internal virtual float Cast(Vector2 o, Vector2 d) { return -1; }
        internal float Scale { get { var s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float R { get { return radius * Scale; } }
        internal override bool Contains(Vector2 p) { return Vector2.Distance(p, center) <= R; }
        internal override bool Overlaps(Vector2 c, float r) { return Vector2.Distance(c, center) <= R + r; }
        internal override bool Overlaps(Collider2D other) { return other.Overlaps(center, R); }
        internal override float Cast(Vector2 o, Vector2 d)
        {
            var m = o - center; float r = R;
            float b = m.x * d.x + m.y * d.y, c = m.x * m.x + m.y * m.y - r * r;
            if (c <= 0) return 0;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return -1;
            return -b - (float)Math.Sqrt(disc);
        }
    }

    /// <summary>
    /// Stays axis-aligned whatever the transform's rotation, unlike Unity, whose box collider turns
    /// with its object.
    /// </summary>
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal Vector2 Half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
        internal override bool Contains(Vector2 p) { var h = Half; var c = center; return Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y; }
        internal override bool Overlaps(Vector2 p, float r)
        {
            var h = Half; var c = center;
            float dx = Math.Max(Math.Abs(p.x - c.x) - h.x, 0), dy = Math.Max(Math.Abs(p.y - c.y) - h.y, 0);
            return dx * dx + dy * dy <= r * r;
        }
        internal override bool Overlaps(Collider2D other)
        {
            if (other is BoxCollider2D b)
            {
                var h = Half; var c = center; var h2 = b.Half; var c2 = b.center;
                return Math.Abs(c.x - c2.x) <= h.x + h2.x && Math.Abs(c.y - c2.y) <= h.y + h2.y;
            }
            return other.Overlaps(this);
        }
        internal override float Cast(Vector2 o, Vector2 d)
        {
            if (Contains(o)) return 0;
            var h = Half; var c = center; float tmin = 0, tmax = float.MaxValue;
            float[] oo = { o.x, o.y }, dd = { d.x, d.y }, lo = { c.x - h.x, c.y - h.y }, hi = { c.x + h.x, c.y + h.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(dd[i]) < 1e-8f) { if (oo[i] < lo[i] || oo[i] > hi[i]) return -1; continue; }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin <= tmax ? tmin : -1;
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float drag;
        /// <summary>
        /// Changes velocity at once, as if the force acted for one fixed step, unlike Unity, which
        /// applies forces during the next physics step.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force / mass * Time.fixedDeltaTime; }
        public void AddRelativeForce(Vector2 relativeForce) { AddForce(transform.rotation * (Vector3)relativeForce); }
        /// <summary>
        /// Sets the transform's rotation at once, unlike Unity, which turns the body during the
        /// next physics step.
        /// </summary>
        public void MoveRotation(float angle) { transform.rotation = Quaternion.Euler(0, 0, angle); }
        internal void Step(float dt)
        {
            transform.position += (Vector3)(velocity * dt);
            velocity = velocity * (1 / (1 + dt * drag));
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static List<Collider2D> Live(int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (var g in Host.objects)
                if (!g.destroyed && !g.prefab && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                    foreach (var c in g.components)
                        if (c is Collider2D col && !col.destroyed && col.enabled) list.Add(col);
            return list;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var d = direction.normalized; var best = new RaycastHit2D { distance = float.MaxValue };
            if (d == Vector2.zero) return new RaycastHit2D();
            foreach (var c in Live(layerMask))
            {
                float t = c.Cast(origin, d);
                if (t >= 0 && t <= distance && t < best.distance) best = new RaycastHit2D { collider = c, point = origin + d * t, distance = t };
            }
            return best.collider != null ? best : new RaycastHit2D();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Live(layerMask).FindAll(c => c.Overlaps(point, radius)).ToArray();
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }

        /// <summary>The fixed step: moves the bodies, then sends OnTriggerEnter2D for new overlaps.</summary>
        internal static void Step()
        {
            foreach (var g in Host.objects.ToArray())
                if (!g.destroyed && !g.prefab && g.activeInHierarchy && g.GetComponent<Rigidbody2D>() is Rigidbody2D rb) rb.Step(Time.fixedDeltaTime);
            var cols = Live(~0); var now = new HashSet<(Collider2D, Collider2D)>(); var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // Needs only one trigger in the pair and no Rigidbody2D, unlike Unity, which
                    // sends trigger messages only when one side has a Rigidbody2D; no stay or exit
                    // messages are sent here.
                    if (a.go == b.go || !(a.isTrigger || b.isTrigger) || ignored.Contains((a, b)) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (!a.destroyed && !b.destroyed) Host.Broadcast(a.go, "OnTriggerEnter2D", b);
                if (!a.destroyed && !b.destroyed) Host.Broadcast(b.go, "OnTriggerEnter2D", a);
            }
        }
    }
}
