// Stand-in for Unity (not Unity): 2D physics with axis-aligned box colliders, rigid bodies that move by
// their velocity, trigger messages on overlap, raycasts and circle overlaps. No collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        /// <summary>
        /// Mass is not modelled here: Force adds force times fixedDeltaTime and Impulse adds the
        /// force straight to velocity, where Unity divides both by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 Size => Vector2.zero;

        /// <summary>The world-space box: centre and half extents (scaled by lossyScale; rotation ignored).</summary>
        internal (Vector2 min, Vector2 max) Bounds()
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            Vector2 h = new Vector2(Math.Abs(Size.x * s.x) / 2, Math.Abs(Size.y * s.y) / 2);
            return (c - h, c + h);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear() { ignored.Clear(); touching.Clear(); }

        static IEnumerable<Collider2D> Colliders() =>
            Engine.tracked.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();

        public static void IgnoreCollision(Collider2D a, Collider2D b) => IgnoreCollision(a, b, true);
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
        {
            if (a == null || b == null) return;
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        /// <summary>One physics step: bodies move by velocity, then trigger enter/exit messages.</summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.tracked.OfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToList())
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            List<Collider2D> all = Colliders().ToList();
            List<Rigidbody2D> bodies = all.Select(c => c.attachedRigidbody).ToList();
            var boxes = all.Select(c => c.Bounds()).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    // No body on either side, or one body: colliders of one Rigidbody2D never touch.
                    if (ReferenceEquals(bodies[i], bodies[j])) continue;
                    var (amin, amax) = boxes[i];
                    var (bmin, bmax) = boxes[j];
                    if (!(amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y)) continue;
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || ignored.Contains((a, b))) continue;
                    now.Add((a, b));
                }
            // Every overlapping pair gets OnTriggerEnter2D and OnTriggerExit2D whatever isTrigger
            // says, and no OnTriggerStay2D is ever sent; Unity sends the OnCollision messages for
            // pairs where neither collider is a trigger, and Stay messages on each step of
            // contact.
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Message(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Message(pair, "OnTriggerExit2D");
            touching.Clear();
            touching.UnionWith(now);
            ignored.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
        }

        static void Message((Collider2D a, Collider2D b) pair, string message)
        {
            Notify(pair.a, pair.b, message);
            Notify(pair.b, pair.a, message);
        }

        static void Notify(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || other.destroyed) return;
            Engine.Send(self.gameObject, message, other);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.Send(body.gameObject, message, other);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity);
        /// <summary>The nearest box along the ray; a zero direction tests the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D best = default;
            float bestT = float.PositiveInfinity;
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders())
            {
                var (min, max) = c.Bounds();
                float tmin = 0, tmax = d == Vector2.zero ? 0 : distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref tmin, ref tmax) || !Slab(origin.y, d.y, min.y, max.y, ref tmin, ref tmax)) continue;
                if (tmin < bestT) { bestT = tmin; best = new RaycastHit2D { collider = c, point = origin + d * tmin, distance = tmin }; }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
            return tmin <= tmax;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Colliders().Where(c =>
        {
            var (min, max) = c.Bounds();
            float dx = Math.Max(min.x - point.x, Math.Max(0, point.x - max.x)), dy = Math.Max(min.y - point.y, Math.Max(0, point.y - max.y));
            return dx * dx + dy * dy <= radius * radius;
        }).ToArray();
    }
}
