// Stand-in for UnityEngine's 2D physics world: one plain step per fixed update. Dynamic bodies get gravity,
// forces and drag, move in sub-steps short enough that a small fast ball cannot pass through a thin edge,
// are pushed out of non-trigger colliders and answered with impulses (bounce, Coulomb friction, rolling of
// circles with a rolling resistance that halts them on slopes under about 10 degrees). Touching pairs of the
// step give IsTouching/GetContacts and the OnTrigger*2D/OnCollision*2D Enter/Stay/Exit messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // A world shape: a convex core (1 point = circle, 2 = segment, 4 = box) thickened by r.
    internal sealed class Shape
    {
        internal Collider2D c;
        internal float r;
        internal Vector2[] v;
        internal Vector2 min, max;

        internal Shape(Collider2D c, float r, params Vector2[] v)
        {
            this.c = c;
            this.r = r;
            this.v = v;
            min = max = v[0];
            foreach (Vector2 p in v)
            {
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
            Vector2 m = new Vector2(r + Physics2DWorld.Slop, r + Physics2DWorld.Slop);
            min -= m;
            max += m;
        }

        internal void Move(Vector2 d)
        {
            for (int i = 0; i < v.Length; i++) v[i] += d;
            min += d;
            max += d;
        }

        internal bool Near(Shape o) { return min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y; }

        // The smallest feature, which bounds the sub-step length: a radius or half a box side.
        internal float Extent()
        {
            float e = v.Length == 1 ? r : float.MaxValue;
            for (int i = 0; v.Length > 2 && i < v.Length; i++) e = Math.Min(e, Physics2DWorld.Len(v[(i + 1) % v.Length] - v[i]) / 2);
            return Math.Max(e, 0.01f);
        }
    }

    internal static class Physics2DWorld
    {
        internal const float Slop = 0.005f; // contacts closer than this still count as touching
        /// <summary>
        /// Gravity is the constant (0, -9.81) here; Unity's Physics2D.gravity has that default but
        /// can be set to any vector.
        /// </summary>
        const float Gravity = -9.81f, BounceSpeed = 1f, Rolling = 0.3f, Rad = (float)(Math.PI / 180);

        sealed class Ref : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) p, (Collider2D, Collider2D) q) { return ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2); }
            public int GetHashCode((Collider2D, Collider2D) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
        }

        // The touching pairs of the last step (contact normal from Item1 to Item2) and of the one before.
        static Dictionary<(Collider2D, Collider2D), (bool trigger, ContactPoint2D cp)> pairs = new Dictionary<(Collider2D, Collider2D), (bool, ContactPoint2D)>(new Ref()),
            old = new Dictionary<(Collider2D, Collider2D), (bool, ContactPoint2D)>(new Ref());

        internal static void Step(float dt)
        {
            (old, pairs) = (pairs, old);
            pairs.Clear();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>(Engine.ActiveComponents<Rigidbody2D>());
            List<Collider2D> cols = new List<Collider2D>();
            foreach (Rigidbody2D b in bodies) b.cols.Clear();
            foreach (Collider2D c in Engine.ActiveComponents<Collider2D>())
            {
                if (!c.enabled) continue;
                c.body = c.attachedRigidbody;
                c.Build();
                cols.Add(c);
                if ((object)c.body != null) c.body.cols.Add(c);
            }

            int n = 1;
            for (int i = 0; i < bodies.Count; i++)
            {
                Rigidbody2D b = bodies[i];
                b.index = i;
                Vector2 f = b.force;
                b.force = Vector2.zero;
                ConstantForce2D cf = b.GetComponent<ConstantForce2D>();
                // Only ConstantForce2D.force is read here, unlike Unity, which also applies the
                // component's relativeForce and torque.
                if (cf != null && cf.enabled) f += cf.force;
                b.acc = b.isKinematic ? Vector2.zero : new Vector2(0, Gravity * b.gravityScale) + f / b.mass;
                float ext = float.MaxValue;
                foreach (Collider2D c in b.cols)
                    foreach (Shape s in c.shapes) if (!c.isTrigger) ext = Math.Min(ext, s.Extent());
                n = Math.Max(n, (int)Math.Ceiling(Math.Min(Len(b.velocity + b.acc * dt) * dt / (0.5f * ext), 50f)));
            }

            float h = dt / n;
            for (int step = 0; step < n; step++)
            {
                foreach (Rigidbody2D b in bodies)
                    if (!b.isKinematic)
                    {
                        b.velocity = (b.velocity + b.acc * h) / (1 + h * b.drag);
                        b.angularVelocity /= 1 + h * b.angularDrag;
                    }
                foreach (Rigidbody2D a in bodies)
                {
                    if (a.isKinematic) continue;
                    foreach (Collider2D ca in a.cols)
                    {
                        if (ca.isTrigger) continue;
                        foreach (Collider2D cb in cols)
                        {
                            Rigidbody2D b = cb.body;
                            if (cb.isTrigger || (object)b == a || (object)b != null && !b.isKinematic && b.index < a.index) continue;
                            foreach (Shape sa in ca.shapes)
                                foreach (Shape sb in cb.shapes)
                                {
                                    if (!sa.Near(sb) || !Collide(sa, sb, out Vector2 nrm, out float depth, out Vector2 p)) continue;
                                    Add(ca, cb, false, p, nrm);
                                    if (depth > -Slop / 5) Resolve(a, ca, sa, b, cb, sb, nrm, depth);
                                }
                        }
                    }
                }
                foreach (Rigidbody2D b in bodies)
                {
                    if (b.velocity.x == 0 && b.velocity.y == 0 && b.angularVelocity == 0) continue;
                    Transform t = b.transform;
                    t.position += (Vector3)(b.velocity * h);
                    if (b.angularVelocity != 0)
                    {
                        Vector3 e = t.eulerAngles;
                        e.z += b.angularVelocity * h;
                        t.eulerAngles = e;
                    }
                    foreach (Collider2D c in b.cols) c.Build();
                }
            }

            // Trigger pairs: at least one trigger, at least one body of any kind, not both on the same body.
            for (int i = 0; i < cols.Count; i++)
            {
                Collider2D x = cols[i];
                if ((object)x.body == null) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    Collider2D y = cols[j];
                    if (!(x.isTrigger || y.isTrigger) || (object)y.body == x.body || (object)y.body != null && j < i) continue;
                    foreach (Shape sx in x.shapes)
                        foreach (Shape sy in y.shapes)
                            if (sx.Near(sy) && Collide(sx, sy, out Vector2 nrm, out float depth, out Vector2 p) && depth > 0) Add(x, y, true, p, nrm);
                }
            }

            foreach (var kv in pairs) Send(kv.Key, kv.Value, old.ContainsKey(kv.Key) ? "Stay2D" : "Enter2D");
            foreach (var kv in old)
                if (!pairs.ContainsKey(kv.Key)) Send(kv.Key, kv.Value, "Exit2D");
        }

        static void Send((Collider2D a, Collider2D b) k, (bool trigger, ContactPoint2D cp) v, string when)
        {
            if (v.trigger)
            {
                Engine.SendMessage(k.a.gameObject, "OnTrigger" + when, k.b, true);
                Engine.SendMessage(k.b.gameObject, "OnTrigger" + when, k.a, true);
                return;
            }
            ContactPoint2D toA = v.cp;
            toA.normal = -toA.normal;
            Engine.SendMessage(k.a.gameObject, "OnCollision" + when, new Collision2D { collider = k.b, otherCollider = k.a, rigidbody = k.b.body, contacts = new[] { toA } }, true);
            Engine.SendMessage(k.b.gameObject, "OnCollision" + when, new Collision2D { collider = k.a, otherCollider = k.b, rigidbody = k.a.body, contacts = new[] { v.cp } }, true);
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) { return RuntimeHelpers.GetHashCode(a) <= RuntimeHelpers.GetHashCode(b) ? (a, b) : (b, a); }

        static void Add(Collider2D a, Collider2D b, bool trigger, Vector2 p, Vector2 n)
        {
            var k = Key(a, b);
            if ((object)k.Item1 != a) n = -n;
            // Each collider pair keeps one contact point, from the last shape pair tested, unlike
            // Unity, whose Box2D manifolds can hold two points, as for a box lying flat on a
            // surface.
            pairs[k] = (trigger, new ContactPoint2D { point = p, normal = n });
        }

        internal static bool Touching(Collider2D a, Collider2D b) { return pairs.ContainsKey(Key(a, b)); }

        internal static int Contacts(Rigidbody2D rb, ContactPoint2D[] into)
        {
            int k = 0;
            foreach (var kv in pairs)
            {
                ContactPoint2D cp = kv.Value.cp;
                if (kv.Value.trigger) continue;
                if ((object)kv.Key.Item1.body == rb) cp.normal = -cp.normal;
                else if ((object)kv.Key.Item2.body != rb) continue;
                if (k < into.Length) into[k++] = cp;
            }
            return k;
        }

        // Impulse response of dynamic body a against b (static when null, kinematic = immovable mover); n points from a to b.
        static void Resolve(Rigidbody2D a, Collider2D ca, Shape sa, Rigidbody2D b, Collider2D cb, Shape sb, Vector2 n, float depth)
        {
            bool dyn = (object)b != null && !b.isKinematic;
            float ia = 1 / a.mass, ib = dyn ? 1 / b.mass : 0, k = ia + ib;
            if (depth > 0)
            {
                Shift(a, n * (-depth * ia / k));
                if (dyn) Shift(b, n * (depth * ib / k));
            }
            Vector2 vb = (object)b != null ? b.velocity : Vector2.zero, t = new Vector2(-n.y, n.x);
            float vn = Dot(vb - a.velocity, n);
            if (vn >= 0) return;
            float e = -vn < BounceSpeed ? 0 : Math.Max(ca.bounciness, cb.bounciness), jn = -(1 + e) * vn / k;
            a.velocity -= n * (jn * ia);
            if (dyn) b.velocity += n * (jn * ib);

            // Friction at the contact point; circles spin (solid disc), boxes only slide.
            float ra = sa.v.Length == 1 ? sa.r : 0, rb = dyn && sb.v.Length == 1 ? sb.r : 0;
            float wa = a.angularVelocity * Rad, wb = dyn ? b.angularVelocity * Rad : 0;
            float mu = (float)Math.Sqrt(ca.friction * cb.friction), lim = mu * jn;
            float vt = Dot(vb - a.velocity, t) - wb * rb - wa * ra;
            // Contacts give spin only to circles here, never to boxes or edges, so a box cannot
            // tip over, unlike Unity, where contact impulses turn boxes as well.
            float jt = Math.Clamp(-vt / (ia * (ra > 0 ? 3 : 1) + ib * (rb > 0 ? 3 : 1)), -lim, lim);
            a.velocity -= t * (jt * ia);
            if (ra > 0) wa -= 2 * jt * ia / ra;
            if (dyn)
            {
                b.velocity += t * (jt * ib);
                if (rb > 0) b.angularVelocity = (wb - 2 * jt * ib / rb) / Rad;
            }
            if (ra > 0)
            {
                // Rolling resistance: decelerates a rolling circle by 0.3 mu g and holds it where tan(slope) < 0.45 mu.
                float vc = Dot(a.velocity - vb, t), dv = Math.Sign(vc) * Math.Min(Math.Abs(vc), Rolling * lim * ia);
                a.velocity -= t * dv;
                if (Math.Abs(jt) < lim) wa = -(vc - dv) / ra;
            }
            a.angularVelocity = wa / Rad;
        }

        static void Shift(Rigidbody2D b, Vector2 d)
        {
            b.transform.position += (Vector3)d;
            foreach (Collider2D c in b.cols)
                foreach (Shape s in c.shapes) s.Move(d);
        }

        // Contact of two shapes: n from A to B, depth > 0 when overlapping; false when farther apart than Slop.
        internal static bool Collide(Shape A, Shape B, out Vector2 n, out float depth, out Vector2 p)
        {
            Vector2[] a = A.v, b = B.v;
            float ov = float.MaxValue;
            n = Vector2.up;
            if (Axes(a, a, b, ref ov, ref n) && Axes(b, a, b, ref ov, ref n) && ov < float.MaxValue)
            {
                // The cores overlap: push out along the axis of least overlap.
                depth = ov + A.r + B.r;
                p = b[0];
                foreach (Vector2 q in b)
                    if (Dot(q, n) < Dot(p, n)) p = q;
                return true;
            }
            float best = float.MaxValue;
            Vector2 pa = a[0], pb = b[0];
            Nearest(a, b, ref best, ref pa, ref pb);
            Nearest(b, a, ref best, ref pb, ref pa);
            float d = (float)Math.Sqrt(best);
            depth = A.r + B.r - d;
            if (d > 1e-6f) n = (pb - pa) / d;
            p = pa + n * A.r;
            return depth >= -Slop;
        }

        // Separating-axis test over the edge normals of polygon s; false when an axis separates a and b.
        static bool Axes(Vector2[] s, Vector2[] a, Vector2[] b, ref float ov, ref Vector2 n)
        {
            int k = s.Length;
            for (int i = 0; k > 1 && i < (k == 2 ? 1 : k); i++)
            {
                Vector2 e = s[(i + 1) % k] - s[i];
                float l = Len(e);
                if (l < 1e-7f) continue;
                Vector2 ax = new Vector2(-e.y / l, e.x / l);
                Range(a, ax, out float a0, out float a1);
                Range(b, ax, out float b0, out float b1);
                float o1 = a1 - b0, o2 = b1 - a0;
                if (o1 <= 0 || o2 <= 0) return false;
                if (o1 < ov) { ov = o1; n = ax; }
                if (o2 < ov) { ov = o2; n = -ax; }
            }
            return true;
        }

        static void Range(Vector2[] v, Vector2 ax, out float lo, out float hi)
        {
            lo = float.MaxValue;
            hi = float.MinValue;
            foreach (Vector2 p in v)
            {
                float d = Dot(p, ax);
                lo = Math.Min(lo, d);
                hi = Math.Max(hi, d);
            }
        }

        // Closest pair between the points of x and the edges of y.
        static void Nearest(Vector2[] x, Vector2[] y, ref float best, ref Vector2 px, ref Vector2 py)
        {
            int k = y.Length;
            foreach (Vector2 p in x)
                for (int i = 0; i < (k < 3 ? 1 : k); i++)
                {
                    Vector2 s = y[i], e = y[(i + 1) % k] - s;
                    float ee = Dot(e, e), u = ee > 1e-12f ? Math.Clamp(Dot(p - s, e) / ee, 0, 1) : 0;
                    Vector2 q = s + e * u;
                    float d = Dot(p - q, p - q);
                    if (d < best) { best = d; px = p; py = q; }
                }
        }

        internal static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

        internal static float Len(Vector2 a) { return (float)Math.Sqrt(Dot(a, a)); }
    }
}
