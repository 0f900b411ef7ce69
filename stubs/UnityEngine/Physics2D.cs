// Stand-in for the Unity engine: 2D physics, kept to what the scripts ask of it. Bodies keep their
// velocity and a dynamic body moves by it each fixed step; there is no gravity and no collision
// response. Contacts are reported by the host through SendMessage, with a Collision2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public RigidbodyType2D bodyType;
        public CollisionDetectionMode2D collisionDetectionMode;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            // Torque is divided by mass here, unlike Unity, which uses the body's rotational
            // inertia. Step also never turns angularVelocity into rotation.
            angularVelocity += torque / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public virtual Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                // The box uses localScale and ignores rotation, so a parent's scale does not
                // change its size. Unity's bounds follow the collider's world transform.
                Vector3 scale = transform.localScale;
                var scaled = new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), 0);
                return new Bounds(transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0), scaled);
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        /// <summary>The other collider of the contact, as Unity reports it.</summary>
        public Collider2D collider;
        public ContactPoint2D[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }

        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
            // The single contact point is the other collider's position. Unity reports the point
            // where the shapes touch.
            contacts = new[] { new ContactPoint2D { point = collider.transform.position } };
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (var go in Engine.objects.ToArray())
                if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                    foreach (var c in go.components)
                        if (c is Collider2D col && col.enabled) yield return col;
        }

        /// <summary>The nearest enabled collider on the mask's layers that the ray meets.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            foreach (var col in Colliders(layerMask))
            {
                Bounds b = col.bounds;
                float near = 0, far = distance;
                if (Slab(origin.x, dir.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, dir.y, b.min.y, b.max.y, ref near, ref far)
                    && (hit.collider == null || near < hit.distance))
                    hit = new RaycastHit2D { collider = col, distance = near };
            }
            return hit;
        }

        static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(dir) < 1e-7f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        /// <summary>The enabled colliders on the mask's layers whose box comes within radius of point.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var found = new List<Collider2D>();
            foreach (var col in Colliders(layerMask))
            {
                Bounds b = col.bounds;
                var nearest = new Vector2(Math.Clamp(point.x, b.min.x, b.max.x), Math.Clamp(point.y, b.min.y, b.max.y));
                if ((nearest - point).sqrMagnitude <= radius * radius) found.Add(col);
            }
            return found.ToArray();
        }

        internal static void Step()
        {
            // Only Dynamic bodies move by their velocity here. In Unity a Kinematic body also
            // moves by its velocity.
            foreach (var go in Engine.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is Rigidbody2D rb && rb.bodyType == RigidbodyType2D.Dynamic)
                            go.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
        }
    }
}
