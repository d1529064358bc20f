// Stand-in for the Unity engine (UnityEngine): Physics2D queries and the fixed-step contact pass.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;

        // ignored[a] has bit b set when layers a and b don't touch.
        static readonly int[] ignored = new int[32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored[layer1] |= 1 << layer2; ignored[layer2] |= 1 << layer1; }
            else { ignored[layer1] &= ~(1 << layer2); ignored[layer2] &= ~(1 << layer1); }
        }

        // ---- shapes ----

        internal struct Shape
        {
            public bool circle;
            public Vector2 c;   // world centre
            public Vector2 h;   // box half size
            public float r;     // circle radius

            public bool Contains(Vector2 p) => circle
                ? (p - c).sqrMagnitude <= r * r
                : Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y;

            public Vector2 Closest(Vector2 p) => circle
                ? ((p - c).sqrMagnitude <= r * r ? p : c + (p - c).normalized * r)
                : new Vector2(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y));
        }

        /// <summary>
        /// Transform rotation is ignored, so boxes stay axis-aligned, whereas Unity turns colliders
        /// with their transform. A collider that is neither a circle nor a box becomes a zero-size
        /// box here.
        /// </summary>
        internal static Shape ShapeOf(Collider2D col, Transform t)
        {
            if (t == null) t = col.transform;
            Vector3 p = t.position, sc = t.lossyScale;
            var s = new Shape { c = new Vector2(p.x + col.offset.x * sc.x, p.y + col.offset.y * sc.y) };
            if (col is CircleCollider2D cc)
            {
                s.circle = true;
                s.r = cc.radius * Math.Max(Math.Abs(sc.x), Math.Abs(sc.y));
            }
            else if (col is BoxCollider2D bc)
                s.h = new Vector2(Math.Abs(bc.size.x * sc.x) / 2f, Math.Abs(bc.size.y * sc.y) / 2f);
            return s;
        }

        struct Entry
        {
            public Collider2D col;
            public Shape s;
            public Rigidbody2D rb;
            public int layer;
        }

        static readonly List<Entry> query = new List<Entry>();
        static readonly List<Entry> world = new List<Entry>();

        // Every collider and body ever attached (OnAttached); destroyed ones are dropped as they are met.
        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();

        internal static void Register(Collider2D c) => colliders.Add(c);
        internal static void Register(Rigidbody2D rb) => bodies.Add(rb);

        static bool InWorld(Component c) =>
            !c.destroyed && c.gameObject is GameObject go && World.InScene(go) && go.activeInHierarchy;

        static bool Live(Collider2D c) => c.isEnabled && InWorld(c);

        // Enabled colliders on live, active scene objects that pass the layer mask and depth range.
        static void Gather(List<Entry> list, int mask, float minDepth, float maxDepth, bool withRigidbody)
        {
            list.Clear();
            int w = 0;
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D c = colliders[i];
                if (c.destroyed) continue;
                colliders[w++] = c;
                if (!c.isEnabled || c.gameObject is not GameObject go) continue;
                int layer = go.layer;
                if ((mask & (1 << layer)) == 0 || !World.InScene(go) || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                float z = t.position.z;
                if (z < minDepth || z > maxDepth) continue;
                list.Add(new Entry { col = c, s = ShapeOf(c, t), layer = layer, rb = withRigidbody ? c.attachedRigidbody : null });
            }
            colliders.RemoveRange(w, colliders.Count - w);
        }

        // ---- queries ----

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
            => Cast(origin, 0f, direction, distance, layerMask, minDepth, maxDepth);

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
            => Cast(origin, radius, direction, distance, layerMask, minDepth, maxDepth);

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers,
            float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
        {
            Gather(query, layerMask, minDepth, maxDepth, false);
            for (int i = 0; i < query.Count; i++)
                if (query[i].s.Contains(point)) { Collider2D c = query[i].col; query.Clear(); return c; }
            query.Clear();
            return null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers,
            float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
        {
            Gather(query, layerMask, minDepth, maxDepth, false);
            var found = new List<Collider2D>();
            for (int i = 0; i < query.Count; i++)
                if ((query[i].s.Closest(point) - point).sqrMagnitude <= radius * radius) found.Add(query[i].col);
            query.Clear();
            return found.ToArray();
        }

        // A ray (radius 0) or a swept circle; the nearest hit wins.
        static RaycastHit2D Cast(Vector2 origin, float radius, Vector2 direction, float distance, int mask, float minDepth, float maxDepth)
        {
            if (distance < 0) distance = 0;
            Vector2 d = direction.normalized;
            Gather(query, mask, minDepth, maxDepth, false);
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            for (int i = 0; i < query.Count; i++)
            {
                Shape s = query[i].s;
                if (!CastShape(origin, radius, d, s, out float t, out Vector2 n, out Vector2 point)) continue;
                if (t > distance || t >= bestT) continue;
                bestT = t;
                best = new RaycastHit2D
                {
                    collider = query[i].col, distance = t, normal = n, point = point, centroid = origin + d * t,
                    fraction = distance > 0 && !float.IsInfinity(distance) ? t / distance : 0f,
                };
            }
            query.Clear();
            return best;
        }

        static bool CastShape(Vector2 o, float R, Vector2 d, Shape s, out float t, out Vector2 n, out Vector2 point)
        {
            t = 0; n = Vector2.zero; point = o;
            if (s.circle)
            {
                float rr = s.r + R;
                Vector2 oc = o - s.c;
                float cc = oc.sqrMagnitude - rr * rr;
                if (cc < 0)
                {
                    n = Neg(d);
                    point = R > 0 ? s.Closest(o) : o;
                    return true;
                }
                if (!RayCircle(o, d, s.c, rr, out t)) return false;
                n = (o + d * t - s.c) / rr;
                point = s.c + n * s.r;
                return true;
            }
            // Box: start overlap, then the ray against the box grown by R, with rounded corners.
            Vector2 q = s.Closest(o);
            bool inside = R > 0 ? (o - q).sqrMagnitude < R * R
                                : Math.Abs(o.x - s.c.x) < s.h.x && Math.Abs(o.y - s.c.y) < s.h.y;
            if (inside)
            {
                n = Neg(d);
                point = q;
                return true;
            }
            Vector2 h = new Vector2(s.h.x + R, s.h.y + R);
            if (!RayBox(o, d, s.c, h, out t, out n)) return false;
            Vector2 p = o + d * t;
            float dx = p.x - s.c.x, dy = p.y - s.c.y;
            if (R > 0 && Math.Abs(dx) > s.h.x && Math.Abs(dy) > s.h.y)
            {
                Vector2 k = new Vector2(s.c.x + Math.Sign(dx) * s.h.x, s.c.y + Math.Sign(dy) * s.h.y);
                if (!RayCircle(o, d, k, R, out t)) return false;
                n = (o + d * t - k) / R;
                point = k;
                return true;
            }
            point = p - n * R;
            return true;
        }

        // Negation without a negative zero, so normals print as the engine's do.
        static Vector2 Neg(Vector2 v) => new Vector2(0f - v.x, 0f - v.y);

        // Ray from outside a circle: first crossing at t >= 0.
        static bool RayCircle(Vector2 o, Vector2 d, Vector2 c, float r, out float t)
        {
            t = 0;
            Vector2 oc = o - c;
            float b = Vector2.Dot(oc, d);
            float disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0) return false;
            t = -b - (float)Math.Sqrt(disc);
            return t >= 0;
        }

        // Slab test; the normal is the axis normal of the face the ray enters through.
        static bool RayBox(Vector2 o, Vector2 d, Vector2 c, Vector2 h, out float t, out Vector2 n)
        {
            t = 0; n = Vector2.zero;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = (axis == 0 ? c.x - h.x : c.y - h.y), hi = (axis == 0 ? c.x + h.x : c.y + h.y);
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa <= lo || oa >= hi) return false;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                float enter = Math.Min(t1, t2), exit = Math.Max(t1, t2);
                if (enter > tmin)
                {
                    tmin = enter;
                    n = axis == 0 ? new Vector2(-Math.Sign(da), 0) : new Vector2(0, -Math.Sign(da));
                }
                if (exit < tmax) tmax = exit;
            }
            if (tmin > tmax || tmax <= 0) return false;
            if (tmin < 0) { tmin = 0; n = Neg(d); }
            t = tmin;
            return true;
        }

        // ---- contact pass (host) ----

        struct Pair : IEquatable<Pair>
        {
            public Collider2D a, b;
            public bool trigger;
            public bool Equals(Pair o) => (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }

        struct Contact
        {
            public Entry a, b;
            public string message;   // trigger messages; null for a collision enter
            public Vector2 point, normal;   // normal points from b towards a
        }

        static HashSet<Pair> contacts = new HashSet<Pair>();
        static HashSet<Pair> current = new HashSet<Pair>();
        static readonly List<Contact> events = new List<Contact>();
        internal static void ResetHost()
        {
            Array.Clear(ignored, 0, ignored.Length);
            contacts.Clear();
            current.Clear();
            events.Clear();
            bodies.Clear();
            colliders.Clear();
            world.Clear();
            query.Clear();
        }

        /// <summary>
        /// Only positions move: overlapping non-trigger colliders are never pushed apart and their
        /// velocities are left as they are, so bodies pass through each other. Unity's solver
        /// separates them and changes their velocities. Here contacts only produce messages.
        /// </summary>
        internal static void Simulate(float dt)
        {
            bodies.RemoveAll(b => b.destroyed);
            for (int i = 0; i < bodies.Count; i++)
                if (InWorld(bodies[i])) bodies[i].Step(dt);

            Gather(world, AllLayers, float.NegativeInfinity, float.PositiveInfinity, true);
            current.Clear();
            events.Clear();
            int count = world.Count;
            for (int i = 0; i < count; i++)
            {
                Entry a = world[i];
                if (a.rb == null) continue;
                for (int j = 0; j < count; j++)
                {
                    Entry b = world[j];
                    if (b.rb != null && j <= i) continue;   // pairs of two bodies are taken once
                    if (ReferenceEquals(a.rb, b.rb)) continue;
                    if ((ignored[a.layer] & (1 << b.layer)) != 0) continue;
                    if (!Overlap(a.s, b.s, out Vector2 point, out Vector2 normal)) continue;
                    var pair = new Pair { a = a.col, b = b.col, trigger = a.col.isTrigger || b.col.isTrigger };
                    if (!current.Add(pair)) continue;
                    bool old = contacts.Contains(pair);
                    if (pair.trigger)
                        events.Add(new Contact { a = a, b = b, message = old ? "OnTriggerStay2D" : "OnTriggerEnter2D" });
                    else if (!old)
                        events.Add(new Contact { a = a, b = b, point = point, normal = normal });
                }
            }
            foreach (Pair p in contacts)
            {
                if (!p.trigger || current.Contains(p)) continue;
                if (!Live(p.a) || !Live(p.b)) continue;   // destroyed or switched off: dropped silently
                events.Add(new Contact
                {
                    a = new Entry { col = p.a, rb = p.a.attachedRigidbody },
                    b = new Entry { col = p.b, rb = p.b.attachedRigidbody },
                    message = "OnTriggerExit2D",
                });
            }
            (contacts, current) = (current, contacts);
            current.Clear();
            world.Clear();

            // Messages go out after the pass, so scripts that move or destroy things don't disturb it.
            Contact[] list = events.ToArray();
            events.Clear();
            foreach (Contact e in list)
            {
                if (e.message != null)
                {
                    Send(e.a, e.message, e.b.col);
                    Send(e.b, e.message, e.a.col);
                }
                else
                {
                    Send(e.a, "OnCollisionEnter2D", MakeCollision(e.a, e.b, e.point, e.normal));
                    Send(e.b, "OnCollisionEnter2D", MakeCollision(e.b, e.a, e.point, Neg(e.normal)));
                }
            }
        }

        static void Send(Entry self, string message, object arg)
        {
            if (!InWorld(self.col)) return;
            GameObject go = self.col.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (self.rb != null && !ReferenceEquals(self.rb.gameObject, go) && self.rb.gameObject.activeInHierarchy)
                self.rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static Collision2D MakeCollision(Entry self, Entry other, Vector2 point, Vector2 normal)
        {
            Vector2 vSelf = self.rb != null ? self.rb.velocity : Vector2.zero;
            Vector2 vOther = other.rb != null ? other.rb.velocity : Vector2.zero;
            return new Collision2D
            {
                collider = other.col, otherCollider = self.col, rigidbody = other.rb, otherRigidbody = self.rb,
                relativeVelocity = vSelf - vOther,
                contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other.col, otherCollider = self.col } },
            };
        }

        // Strict overlap of two shapes; point = a contact point, normal points from b towards a.
        static bool Overlap(Shape a, Shape b, out Vector2 point, out Vector2 normal)
        {
            point = normal = Vector2.zero;
            if (a.circle && b.circle)
            {
                Vector2 ab = a.c - b.c;
                float rr = a.r + b.r;
                if (ab.sqrMagnitude >= rr * rr) return false;
                normal = ab.sqrMagnitude > 1e-12f ? ab.normalized : Vector2.up;
                point = b.c + normal * b.r;
                return true;
            }
            if (a.circle || b.circle)
            {
                Shape circle = a.circle ? a : b, box = a.circle ? b : a;
                Vector2 q = box.Closest(circle.c);
                Vector2 dq = circle.c - q;
                if (dq.sqrMagnitude >= circle.r * circle.r) return false;
                Vector2 n;   // from the box towards the circle
                if (dq.sqrMagnitude > 1e-12f) n = dq.normalized;
                else
                {
                    Vector2 rel = circle.c - box.c;
                    float px = box.h.x - Math.Abs(rel.x), py = box.h.y - Math.Abs(rel.y);
                    n = px < py ? new Vector2(rel.x >= 0 ? 1 : -1, 0) : new Vector2(0, rel.y >= 0 ? 1 : -1);
                }
                point = q;
                normal = a.circle ? n : Neg(n);
                return true;
            }
            float ox = a.h.x + b.h.x - Math.Abs(a.c.x - b.c.x), oy = a.h.y + b.h.y - Math.Abs(a.c.y - b.c.y);
            if (ox <= 0 || oy <= 0) return false;
            float x0 = Math.Max(a.c.x - a.h.x, b.c.x - b.h.x), x1 = Math.Min(a.c.x + a.h.x, b.c.x + b.h.x);
            float y0 = Math.Max(a.c.y - a.h.y, b.c.y - b.h.y), y1 = Math.Min(a.c.y + a.h.y, b.c.y + b.h.y);
            point = new Vector2((x0 + x1) / 2f, (y0 + y1) / 2f);
            normal = ox < oy ? new Vector2(a.c.x >= b.c.x ? 1 : -1, 0) : new Vector2(0, a.c.y >= b.c.y ? 1 : -1);
            return true;
        }
    }
}
