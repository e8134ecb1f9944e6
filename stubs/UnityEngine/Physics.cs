// Stand-in for the Unity engine's 2D physics: bodies moved by forces and gravity, box and circle
// colliders for overlap queries, contacts, ray casts and the trigger/collision messages. One collision
// response, the composite outline that holds circle bodies in; no joints.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Never read here, so bodies never turn, unlike Unity, which rotates a body by this value.
        /// </summary>
        public float angularVelocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1;
        internal Vector2 force;
        public void AddForce(Vector2 f) => force += f;
    }

    /// <summary>
    /// Only holds settings: nothing here ties the two bodies together, whereas Unity's joint keeps
    /// them joined at the anchors.
    /// </summary>
    public class HingeJoint2D : Component
    {
        public Rigidbody2D connectedBody;
        public bool autoConfigureConnectedAnchor = true;
        public Vector2 anchor, connectedAnchor;
    }

    /// <summary>A collider's world shape: a circle of radius r, or a box of half size h turned by a degrees.</summary>
    internal struct Shape
    {
        public Vector2 c, h;
        public float a, r;
        public bool circle;

        public Vector2 Closest(Vector2 p)
        {
            Vector2 d = p - c;
            if (circle)
                return d.magnitude <= r ? p : c + d.normalized * r;
            d = Vector2.Rotate(d, -a);
            d = new Vector2(Math.Clamp(d.x, -h.x, h.x), Math.Clamp(d.y, -h.y, h.y));
            return c + Vector2.Rotate(d, a);
        }
        public bool Holds(Vector2 p) => (Closest(p) - p).magnitude <= 1e-4f;
        float Extent(Vector2 n) => circle ? r : h.x * Math.Abs(Vector2.Dot(Vector2.Rotate(new Vector2(1, 0), a), n)) + h.y * Math.Abs(Vector2.Dot(Vector2.Rotate(new Vector2(0, 1), a), n));

        float Reach => circle ? r : h.magnitude;

        public bool Meets(Shape o)
        {
            if ((o.c - c).magnitude > Reach + o.Reach + 1e-4f)
                return false;
            if (circle || o.circle)
            {
                Shape round = circle ? this : o, other = circle ? o : this;
                return (other.Closest(round.c) - round.c).magnitude <= round.r + 1e-4f;
            }
            foreach (float axis in new[] { a, a + 90, o.a, o.a + 90 })
            {
                Vector2 n = Vector2.Rotate(new Vector2(1, 0), axis);
                if (Math.Abs(Vector2.Dot(o.c - c, n)) > Extent(n) + o.Extent(n) + 1e-4f)
                    return false;
            }
            return true;
        }
        public Vector2 MeetingPoint(Shape o)
        {
            Vector2 onOther = o.Closest(c);
            return (Closest(onOther) + onOther) / 2;
        }
        /// <summary>Distance along the unit direction d from p to the nearest crossing of the edge, or -1.</summary>
        public float Crossing(Vector2 p, Vector2 d)
        {
            float near, far;
            if (circle)
            {
                Vector2 m = p - c;
                float b = Vector2.Dot(m, d), disc = b * b - (Vector2.Dot(m, m) - r * r);
                if (disc < 0)
                    return -1;
                near = -b - (float)Math.Sqrt(disc);
                far = -b + (float)Math.Sqrt(disc);
            }
            else
            {
                Vector2 o = Vector2.Rotate(p - c, -a), u = Vector2.Rotate(d, -a);
                near = float.NegativeInfinity;
                far = float.PositiveInfinity;
                foreach ((float oi, float ui, float hi) in new[] { (o.x, u.x, h.x), (o.y, u.y, h.y) })
                {
                    if (Math.Abs(ui) < 1e-7f)
                    {
                        if (Math.Abs(oi) > hi)
                            return -1;
                        continue;
                    }
                    float t1 = (-hi - oi) / ui, t2 = (hi - oi) / ui;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (far < near)
                    return -1;
            }
            return near >= 0 ? near : far;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        /// <summary>Part of the one outline that the composites make together (the engine's CompositeCollider2D).</summary>
        public bool usedByComposite;
        internal virtual Shape Shape() => new Shape();
        internal Rigidbody2D Body()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                Rigidbody2D r = t.owner.GetComponent<Rigidbody2D>();
                if (!(r is null))
                    return r;
            }
            return null;
        }
        List<Collider2D> Touching(ContactFilter2D filter)
        {
            Shape s = Shape();
            Rigidbody2D body = Body();
            return Physics2D.Colliders(filter.useLayerMask ? filter.layerMask : -1)
                .Where(c => c != this && (body is null || c.Body() != body) && c.Shape().Meets(s)).ToList();
        }
        public int OverlapCollider(ContactFilter2D filter, Collider2D[] results) => GetContacts(filter, results);
        public int GetContacts(ContactFilter2D filter, Collider2D[] colliders)
        {
            List<Collider2D> found = Touching(filter);
            int n = Math.Min(found.Count, colliders.Length);
            found.CopyTo(0, colliders, 0, n);
            return n;
        }
        public int GetContacts(ContactFilter2D filter, ContactPoint2D[] contacts)
        {
            List<Collider2D> found = Touching(filter);
            int n = Math.Min(found.Count, contacts.Length);
            Shape s = Shape();
            for (int i = 0; i < n; i++)
            {
                contacts[i].point = s.MeetingPoint(found[i].Shape());
                contacts[i].collider = found[i];
            }
            return n;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Shape Shape()
        {
            Vector3 s = transform.Scale;
            return new Shape { c = transform.position, h = new Vector2(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y)) / 2, a = transform.Angle };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Shape Shape()
        {
            Vector3 s = transform.Scale;
            return new Shape { c = transform.position, r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)), circle = true };
        }
    }

    public struct ContactFilter2D
    {
        public bool useLayerMask;
        public LayerMask layerMask;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        /// <summary>The collider that is touched.</summary>
        public Collider2D collider;
    }

    public class Collision2D
    {
        internal Collider2D other;
        /// <summary>The other collider's body's object, or its own when it has no body.</summary>
        public GameObject gameObject => (other.Body()?.owner) ?? other.owner;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        static Dictionary<(Collider2D, Collider2D), bool> pairs = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Host.components.OfType<Collider2D>().Where(c => (layerMask & (1 << c.owner.layer)) != 0);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            Shape s = new Shape { c = point, r = radius, circle = true };
            return Colliders(layerMask).Where(c => c.Shape().Meets(s)).ToArray();
        }
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            Shape s = new Shape { c = point, h = size / 2, a = angle };
            return Colliders(layerMask).Where(c => c.Shape().Meets(s)).ToArray();
        }
        /// <summary>A zero direction picks the last-made collider that holds the point; otherwise the
        /// nearest crossing of a collider's edge.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                Shape s = c.Shape();
                // A ray that starts inside a collider gets the point where it leaves (Crossing
                // falls back to the far distance). Unity by default reports a hit at the origin
                // with distance 0.
                float t = d.magnitude == 0 ? (s.Holds(origin) ? 0 : -1) : s.Crossing(origin, d);
                if (t >= 0 && t <= distance && (d.magnitude == 0 || !hit.collider || t <= (hit.point - origin).magnitude))
                    hit = new RaycastHit2D { collider = c, point = origin + d * t };
            }
            return hit;
        }

        /// <summary>Moves the bodies; every move is judged against the outline as it stands at the step's start.</summary>
        internal static void Step(float dt)
        {
            Shape[] outline = Host.components.OfType<Collider2D>().Where(c => c.usedByComposite).Select(c => c.Shape()).ToArray();
            var moves = new List<(Rigidbody2D, Vector2)>();
            foreach (Rigidbody2D r in Host.components.OfType<Rigidbody2D>())
            {
                if (r.bodyType == RigidbodyType2D.Dynamic)
                    r.velocity += (r.force + new Vector2(0, -9.81f) * r.gravityScale) * dt;
                if (r.bodyType != RigidbodyType2D.Static)
                    moves.Add((r, Held(r, outline, r.velocity * dt)));
                r.force = Vector2.zero;
            }
            foreach ((Rigidbody2D r, Vector2 move) in moves)
                r.transform.position += (Vector3)move;
        }

        /// <summary>A dynamic body whose own solid circle has its centre inside the outline keeps it
        /// there: the axis that would leave loses its move and its velocity.</summary>
        static Vector2 Held(Rigidbody2D r, Shape[] outline, Vector2 move)
        {
            CircleCollider2D own = r.GetComponent<CircleCollider2D>();
            Vector2 p = r.transform.position;
            bool Inside(Vector2 q) => outline.Any(s => s.Holds(q));
            if (r.bodyType != RigidbodyType2D.Dynamic || own is null || own.isTrigger || !Inside(p) || Inside(p + move))
                return move;
            if (Inside(p + new Vector2(move.x, 0)))
            {
                r.velocity.y = 0;
                return new Vector2(move.x, 0);
            }
            if (Inside(p + new Vector2(0, move.y)))
            {
                r.velocity.x = 0;
                return new Vector2(0, move.y);
            }
            r.velocity = Vector2.zero;
            return Vector2.zero;
        }

        /// <summary>Sends the trigger and collision messages for every pair of touching colliders of different bodies.</summary>
        internal static void Contacts()
        {
            Collider2D[] cols = Host.components.OfType<Collider2D>().ToArray();
            Shape[] shapes = cols.Select(c => c.Shape()).ToArray();
            Rigidbody2D[] bodies = cols.Select(c => c.Body()).ToArray();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                    if (bodies[i] != bodies[j] && shapes[i].Meets(shapes[j]))
                        now[(cols[i], cols[j])] = cols[i].isTrigger || cols[j].isTrigger;
            foreach (var pair in now)
            {
                string stage = pairs.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D";
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value, stage);
                Send(pair.Key.Item2, pair.Key.Item1, pair.Value, stage);
            }
            foreach (var pair in pairs)
                if (pair.Value && !now.ContainsKey(pair.Key) && pair.Key.Item1 && pair.Key.Item2)
                {
                    Send(pair.Key.Item1, pair.Key.Item2, true, "Exit2D");
                    Send(pair.Key.Item2, pair.Key.Item1, true, "Exit2D");
                }
            pairs = now;
        }
        static void Send(Collider2D to, Collider2D other, bool trigger, string stage)
        {
            object arg = trigger ? other : new Collision2D { other = other };
            foreach (MonoBehaviour b in to.owner.components.OfType<MonoBehaviour>().ToArray())
                Host.Call(b, (trigger ? "OnTrigger" : "OnCollision") + stage, arg);
        }
    }
}
