// Stand-in for UnityEngine's 2D physics components: Rigidbody2D, Collider2D with Box/Circle/Edge shapes,
// ConstantForce2D, Collision2D and ContactPoint2D. Physics2DWorld (Physics2D.cs) moves and collides them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal; // points from the other collider towards the receiver
    }

    public class Collision2D
    {
        public Collider2D collider;      // the other collider
        public Collider2D otherCollider; // the receiver's own collider
        public Rigidbody2D rigidbody;    // the other collider's body, if any
        public ContactPoint2D[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class ConstantForce2D : Behaviour
    {
        public Vector2 force; // added to its Rigidbody2D every step while enabled
    }

    // Dynamic bodies get gravity, forces, drag and collisions; kinematic ones only move by their velocity.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity; // degrees per second, counter-clockwise
        public bool isKinematic;
        public float gravityScale = 1f, mass = 1f, drag, angularDrag = 0.05f;
        [NonSerialized] internal Vector2 force, acc;
        [NonSerialized] internal int index;
        [NonSerialized] internal List<Collider2D> cols = new List<Collider2D>();

        // Force mode: the velocity changes by force / mass * dt in the next physics step.
        public void AddForce(Vector2 force) { this.force += force; }

        // Contacts with non-trigger colliders in the last step; returns how many were written.
        public int GetContacts(ContactPoint2D[] contacts) { return Physics2DWorld.Contacts(this, contacts); }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public float friction = 0.4f, bounciness; // the material; pairs mix sqrt(f1*f2) and max(b1, b2)
        [NonSerialized] internal Rigidbody2D body;
        [NonSerialized] internal List<Shape> shapes = new List<Shape>();

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D b = t.GetComponent<Rigidbody2D>();
                    if (b != null) return b;
                }
                return null;
            }
        }

        // Against the current world shape; a disabled or inactive collider holds no point.
        public bool OverlapPoint(Vector2 point)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            List<Shape> list = new List<Shape>();
            AddShapes(list);
            Shape p = new Shape(this, 0, point);
            foreach (Shape s in list)
                if (Physics2DWorld.Collide(s, p, out _, out float depth, out _) && depth >= 0) return true;
            return false;
        }

        // Touching (contact or trigger overlap) in the last physics step.
        public bool IsTouching(Collider2D collider) { return Physics2DWorld.Touching(this, collider); }

        internal void Build()
        {
            shapes.Clear();
            AddShapes(shapes);
        }

        internal abstract void AddShapes(List<Shape> list);

        protected Vector2 World(Vector2 local) { return transform.TransformPoint(local + offset); }

        protected float Scale(float r)
        {
            Vector3 s = transform.lossyScale;
            return r * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void AddShapes(List<Shape> list)
        {
            float x = size.x / 2, y = size.y / 2;
            list.Add(new Shape(this, 0, World(new Vector2(-x, -y)), World(new Vector2(x, -y)), World(new Vector2(x, y)), World(new Vector2(-x, y))));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void AddShapes(List<Shape> list) { list.Add(new Shape(this, Scale(radius), World(Vector2.zero))); }
    }

    // A chain of segments between the points (local space), two-sided, thickened by edgeRadius.
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public float edgeRadius;

        internal override void AddShapes(List<Shape> list)
        {
            for (int i = 0; i + 1 < points.Length; i++)
                list.Add(new Shape(this, Scale(edgeRadius), World(points[i]), World(points[i + 1])));
        }
    }
}
