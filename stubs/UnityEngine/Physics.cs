// Stand-in for Unity 2D/3D physics: colliders by bounds, rigidbodies moved each frame (pushed out of solid colliders),
// trigger and collision messages when two colliders begin/stop overlapping; raycasts against collider bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public bool simulated = true;
        public bool freezeRotation;
        public RigidbodyConstraints2D constraints;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0f, 0f, value); } }
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            float m = mass > 0f ? mass : 1f;
            // a Force acts for one physics step; an Impulse changes the velocity at once
            if (mode == ForceMode2D.Impulse) velocity += force / m;
            else velocity += force / m * Time.fixedDeltaTime;
        }
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            // This stub divides the torque by mass, unlike Unity, which divides it by the body's
            // rotational inertia.
            angularVelocity += mode == ForceMode2D.Impulse ? torque / mass : torque / mass * Time.fixedDeltaTime;
        }
        /// <summary>
        /// The position changes at once in this stub, unlike Unity, which moves the body during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }
        public bool IsTouching(Collider2D collider) { foreach (Collider2D c in GetComponentsInChildren<Collider2D>()) if (c.IsTouching(collider)) return true; return false; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        public abstract Bounds bounds { get; }
        internal Vector3 Center { get { return transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)); } }
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.IsAsset; } }
        /// <summary>
        /// Every collider, circles included, is tested here by its axis-aligned bounds, unlike
        /// Unity, which tests the real shape. A point in a corner of a circle's bounds therefore
        /// counts as inside only in this stub.
        /// </summary>
        public bool OverlapPoint(Vector2 point) { Bounds b = bounds; return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y; }
        public bool IsTouching(Collider2D other) { return Live && other != null && other.Live && Physics2D.Touching(this, other); }
        public bool IsTouchingLayers() { return IsTouchingLayers(-1); }
        public bool IsTouchingLayers(int layerMask)
        {
            foreach (Collider2D c in Physics2D.AllColliders()) if (c != this && ((1 << c.gameObject.layer) & layerMask) != 0 && IsTouching(c)) return true;
            return false;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        public bool autoTiling;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(Center, new Vector3(Math.Abs(size.x * s.x) + 2 * edgeRadius, Math.Abs(size.y * s.y) + 2 * edgeRadius, 0f));
            }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Bounds(Center, new Vector3(2 * r, 2 * r, 0f));
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public bool enabled { get { return true; } }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;
        public static bool queriesStartInColliders = true;
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = -1;
        public const int IgnoreRaycastLayer = 4;
        static readonly HashSet<long> ignoredLayers = new HashSet<long>();
        static readonly List<KeyValuePair<Collider2D, Collider2D>> ignoredPairs = new List<KeyValuePair<Collider2D, Collider2D>>();
        // pairs in contact at the end of the last step, with whether the contact is a trigger
        static Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();
        const float Touch = 0.01f;

        internal static void ResetState()
        {
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = true;
            queriesStartInColliders = true;
            ignoredLayers.Clear();
            ignoredPairs.Clear();
            contacts.Clear();
            rbOf.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            long k = LayerKey(layer1, layer2);
            if (ignore) ignoredLayers.Add(k); else ignoredLayers.Remove(k);
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Contains(LayerKey(layer1, layer2)); }
        public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
        {
            ignoredPairs.RemoveAll(p => (p.Key == a && p.Value == b) || (p.Key == b && p.Value == a));
            if (ignore) ignoredPairs.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
        }
        public static bool GetIgnoreCollision(Collider2D a, Collider2D b)
        {
            foreach (KeyValuePair<Collider2D, Collider2D> p in ignoredPairs)
                if ((p.Key == a && p.Value == b) || (p.Key == b && p.Value == a)) return true;
            return false;
        }
        static long LayerKey(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }
        static bool Ignored(Collider2D a, Collider2D b)
        {
            return ignoredLayers.Contains(LayerKey(a.gameObject.layer, b.gameObject.layer)) || GetIgnoreCollision(a, b);
        }

        internal static List<Collider2D> AllColliders()
        {
            List<Collider2D> r = new List<Collider2D>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) { Collider2D col = c as Collider2D; if (col != null && col.Live) r.Add(col); }
            }
            return r;
        }
        static bool Overlap(Bounds a, Bounds b, float tolerance)
        {
            return a.min.x <= b.max.x + tolerance && a.max.x >= b.min.x - tolerance && a.min.y <= b.max.y + tolerance && a.max.y >= b.min.y - tolerance;
        }
        internal static bool Touching(Collider2D a, Collider2D b) { return Overlap(a.bounds, b.bounds, Touch); }
        static bool IsDynamic(Rigidbody2D rb) { return rb != null && rb.simulated && rb.bodyType == RigidbodyType2D.Dynamic; }

        // One physics step: move bodies, push dynamic bodies out of solid colliders, then send contact messages.
        internal static void Simulate(float dt)
        {
            List<Collider2D> all = AllColliders();
            rbOf.Clear();
            foreach (Collider2D c in all) rbOf[c] = c.attachedRigidbody;
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) { Rigidbody2D rb = c as Rigidbody2D; if (rb != null && !rb.destroyed && rb.simulated) bodies.Add(rb); }
            }
            if (dt > 0f)
            {
                foreach (Rigidbody2D rb in bodies)
                {
                    if (rb.bodyType == RigidbodyType2D.Static) continue;
                    if (rb.bodyType == RigidbodyType2D.Dynamic)
                    {
                        rb.velocity += gravity * rb.gravityScale * dt;
                        if (rb.drag > 0f) rb.velocity *= 1f / (1f + rb.drag * dt);
                    }
                    Vector2 v = rb.velocity;
                    if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
                    if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
                    rb.velocity = v;
                    Vector3 p = rb.transform.position;
                    rb.transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
                    if (!rb.freezeRotation && (rb.constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && rb.angularVelocity != 0f)
                        rb.transform.Rotate(0f, 0f, rb.angularVelocity * dt);
                    if (rb.bodyType == RigidbodyType2D.Dynamic) Resolve(rb, all);
                }
            }
            SendContacts(all);
        }

        static readonly Dictionary<Collider2D, Rigidbody2D> rbOf = new Dictionary<Collider2D, Rigidbody2D>(ReferenceEqualityComparer.Instance);
        static Rigidbody2D Body(Collider2D c) { Rigidbody2D rb; return rbOf.TryGetValue(c, out rb) ? rb : c.attachedRigidbody; }

        // pushes a dynamic body out of every solid collider that is not part of a dynamic body
        static void Resolve(Rigidbody2D rb, List<Collider2D> all)
        {
            foreach (Collider2D mine in all)
            {
                if (mine.isTrigger || Body(mine) != rb) continue;
                foreach (Collider2D other in all)
                {
                    if (other.isTrigger || other == mine) continue;
                    Rigidbody2D orb = Body(other);
                    // Two dynamic bodies never push each other apart in this stub, unlike Unity,
                    // where they collide with each other.
                    if (orb == rb || IsDynamic(orb) || Ignored(mine, other)) continue;
                    Bounds a = mine.bounds, b = other.bounds;
                    if (!Overlap(a, b, 0f)) continue;
                    float left = a.max.x - b.min.x, right = b.max.x - a.min.x, down = a.max.y - b.min.y, up = b.max.y - a.min.y;
                    float px = Math.Min(left, right), py = Math.Min(down, up);
                    Vector3 pos = rb.transform.position;
                    Vector2 v = rb.velocity;
                    if (py <= px)
                    {
                        if (up <= down) { pos.y += up; if (v.y < 0f) v.y = 0f; }
                        else { pos.y -= down; if (v.y > 0f) v.y = 0f; }
                    }
                    else
                    {
                        if (right <= left) { pos.x += right; if (v.x < 0f) v.x = 0f; }
                        else { pos.x -= left; if (v.x > 0f) v.x = 0f; }
                    }
                    rb.transform.position = pos;
                    rb.velocity = v;
                }
            }
        }

        static void SendContacts(List<Collider2D> all)
        {
            Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> now = new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = Body(a), rbb = Body(b);
                    if (ra != null && ra == rbb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && ra == null && rbb == null) continue;
                    if (Ignored(a, b)) continue;
                    if (!Overlap(a.bounds, b.bounds, trigger ? -1e-4f : Touch)) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { Collider2D t = a; a = b; b = t; }
                    now[(a.GetInstanceID(), b.GetInstanceID())] = (a, b, trigger);
                }
            Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> before = contacts;
            contacts = now;
            rbOf.Clear();
            foreach (var kv in now)
                Send(kv.Value.a, kv.Value.b, kv.Value.trigger, before.ContainsKey(kv.Key) ? "Stay" : "Enter");
            foreach (var kv in before)
                if (!now.ContainsKey(kv.Key)) Send(kv.Value.a, kv.Value.b, kv.Value.trigger, "Exit");
        }

        static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            if (trigger)
            {
                string m = "OnTrigger" + phase + "2D";
                Deliver(a, m, b);
                Deliver(b, m, a);
            }
            else
            {
                string m = "OnCollision" + phase + "2D";
                Deliver(a, m, MakeCollision(a, b));
                Deliver(b, m, MakeCollision(b, a));
            }
        }
        static void Deliver(Collider2D self, string message, object arg)
        {
            if (!Object.Alive(self) || !self.gameObject.activeInHierarchy) return;
            Engine.SendMessageTo(self.gameObject, message, arg);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject && rb.gameObject.activeInHierarchy) Engine.SendMessageTo(rb.gameObject, message, arg);
        }
        static Collision2D MakeCollision(Collider2D self, Collider2D other)
        {
            Rigidbody2D rs = Object.Alive(self) ? self.attachedRigidbody : null, ro = Object.Alive(other) ? other.attachedRigidbody : null;
            Vector2 vs = rs != null ? rs.velocity : Vector2.zero, vo = ro != null ? ro.velocity : Vector2.zero;
            Vector2 point = Object.Alive(other) && Object.Alive(self) ? (Vector2)Vector3.Lerp(self.bounds.center, other.bounds.center, 0.5f) : Vector2.zero;
            Vector2 normal = Object.Alive(other) && Object.Alive(self) ? ((Vector2)(self.bounds.center - other.bounds.center)).normalized : Vector2.zero;
            return new Collision2D
            {
                collider = other, otherCollider = self, rigidbody = ro, otherRigidbody = rs, relativeVelocity = vo - vs,
                contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self } }
            };
        }

        // ---- queries ----
        static bool Mask(Collider2D c, int layerMask, float minDepth, float maxDepth)
        {
            if (((1 << c.gameObject.layer) & layerMask) == 0) return false;
            if (c.isTrigger && !queriesHitTriggers) return false;
            float z = c.transform.position.z;
            return z >= minDepth && z <= maxDepth;
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return Raycast(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth) { return Raycast(origin, direction, distance, layerMask, minDepth, float.PositiveInfinity); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : default(RaycastHit2D);
        }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in AllColliders())
            {
                if (!Mask(c, layerMask, minDepth, maxDepth)) continue;
                Bounds b = c.bounds;
                float t;
                Vector2 n;
                if (!RayBox(origin, d, new Vector2(b.min.x, b.min.y), new Vector2(b.max.x, b.max.y), out t, out n)) continue;
                if (t > distance) continue;
                if (t == 0f && !queriesStartInColliders) continue;
                hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, normal = n, distance = t, fraction = float.IsInfinity(distance) ? 0f : t / distance });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return Linecast(start, end, DefaultRaycastLayers); }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return Raycast(start, end - start, (end - start).magnitude, layerMask); }
        static bool RayBox(Vector2 o, Vector2 d, Vector2 min, Vector2 max, out float t, out Vector2 normal)
        {
            t = 0f; normal = Vector2.zero;
            if (o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y) { normal = -d; return true; }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector2 nmin = Vector2.zero;
            for (int i = 0; i < 2; i++)
            {
                float oi = o[i], di = d[i], lo = min[i], hi = max[i];
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                Vector2 n = Vector2.zero; n[i] = -Math.Sign(di);
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; nmin = n; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmax < 0f) return false;
            t = Math.Max(0f, tmin);
            normal = nmin;
            return true;
        }
        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            Collider2D[] r = OverlapPointAll(point, layerMask);
            return r.Length > 0 ? r[0] : null;
        }
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> r = new List<Collider2D>();
            foreach (Collider2D c in AllColliders()) if (Mask(c, layerMask, float.NegativeInfinity, float.PositiveInfinity) && c.OverlapPoint(point)) r.Add(c);
            return r.ToArray();
        }
        public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, DefaultRaycastLayers); }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            Collider2D[] r = OverlapCircleAll(point, radius, layerMask);
            return r.Length > 0 ? r[0] : null;
        }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> r = new List<Collider2D>();
            foreach (Collider2D c in AllColliders())
            {
                if (!Mask(c, layerMask, float.NegativeInfinity, float.PositiveInfinity)) continue;
                Bounds b = c.bounds;
                // A circle collider counts here as its square of bounds, so the test can hit a
                // corner that Unity, which uses the real circle, would miss.
                float cx = Mathf.Clamp(point.x, b.min.x, b.max.x), cy = Mathf.Clamp(point.y, b.min.y, b.max.y);
                if ((new Vector2(cx, cy) - point).sqrMagnitude <= radius * radius) r.Add(c);
            }
            return r.ToArray();
        }
        public static Collider2D OverlapArea(Vector2 a, Vector2 b, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] r = OverlapAreaAll(a, b, layerMask);
            return r.Length > 0 ? r[0] : null;
        }
        public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b, int layerMask = DefaultRaycastLayers)
        {
            Bounds area = new Bounds();
            area.SetMinMax(Vector3.Min(a, b), Vector3.Max(a, b));
            List<Collider2D> r = new List<Collider2D>();
            foreach (Collider2D c in AllColliders()) if (Mask(c, layerMask, float.NegativeInfinity, float.PositiveInfinity) && Overlap(c.bounds, area, 0f)) r.Add(c);
            return r.ToArray();
        }
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            // The angle is ignored in this stub, unlike Unity, which rotates the box by it. The
            // test runs against an axis-aligned area.
            return OverlapArea(point - size / 2f, point + size / 2f, layerMask);
        }
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            return OverlapAreaAll(point - size / 2f, point + size / 2f, layerMask);
        }
    }

    // ---- 3D ----
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.IsAsset; } }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float t;
            if (!Physics.RayBounds(ray, bounds, out t) || t > maxDistance) return false;
            // The normal is always the reverse of the ray direction here, unlike Unity, which
            // gives the normal of the surface that was hit.
            hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(t), distance = t, normal = -ray.direction };
            return true;
        }
    }
    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }
    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get { return o; } set { o = value; } }
        public Vector3 direction { get { return d; } set { d = value.normalized; } }
        public Vector3 GetPoint(float distance) { return o + d * distance; }
        public override string ToString() { return "Origin: " + o + ", Dir: " + d; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = -1;
        public const int IgnoreRaycastLayer = 4;

        static List<Collider> AllColliders()
        {
            List<Collider> r = new List<Collider>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) { Collider col = c as Collider; if (col != null && col.Live) r.Add(col); }
            }
            return r;
        }
        internal static bool RayBounds(Ray ray, Bounds b, out float t)
        {
            t = 0f;
            Vector3 o = ray.origin, d = ray.direction, mn = b.min, mx = b.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    // a flat collider (no depth) is still hit by a ray travelling along its normal
                    if (o[i] < mn[i] - 1e-4f || o[i] > mx[i] + 1e-4f) return false;
                    continue;
                }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax + 1e-6f) return false;
            }
            if (tmax < 0f) return false;
            t = Math.Max(0f, tmin);
            return true;
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in AllColliders())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                RaycastHit h;
                if (c.Raycast(ray, out h, maxDistance)) hits.Add(h);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : default(RaycastHit);
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(new Ray(origin, direction), out h); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
    }
}
