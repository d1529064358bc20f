// Stand-in for the Unity engine (UnityEngine): 2D physics components and result types.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int v) => new LayerMask { mask = v };
    }

    public class Rigidbody2D : Component
    {
        Vector2 vel;
        Vector2 force;
        public Vector2 velocity { get => vel; set => vel = value; }

        public void AddForce(Vector2 f) { force += f; }

        internal override void OnAttached() => Physics2D.Register(this);

        // One fixed step: pending forces change the velocity (mass 1), then the body moves by it.
        internal void Step(float dt)
        {
            // No gravity or drag is applied. Unity also adds Physics2D.gravity times gravityScale
            // each step and damps velocity by drag.
            if (force.x != 0 || force.y != 0) { vel += force * dt; force = Vector2.zero; }
            if (vel.x != 0 || vel.y != 0)
            {
                Transform t = transform;
                Vector3 p = t.position;
                t.position = new Vector3(p.x + vel.x * dt, p.y + vel.y * dt, p.z);
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal override void OnAttached() => Physics2D.Register(this);

        public Bounds bounds
        {
            get
            {
                Physics2D.Shape s = Physics2D.ShapeOf(this, null);
                return new Bounds(new Vector3(s.c.x, s.c.y, transform.position.z),
                    s.circle ? new Vector3(2 * s.r, 2 * s.r, 0) : new Vector3(2 * s.h.x, 2 * s.h.y, 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
        public Collider2D collider;
        public Collider2D otherCollider;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
    }

    /// <summary>
    /// Unlike Unity's RaycastHit2D, this struct has no implicit bool conversion, so a missed cast
    /// must be checked with collider == null.
    /// </summary>
    public struct RaycastHit2D
    {
        public Vector2 centroid;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public float fraction;
        public Collider2D collider;
        public Transform transform => collider != null ? collider.transform : null;
    }
}
