// Stand-in for the Unity engine: 2D bodies, trigger colliders and point raycasts (no collision response).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public sealed class Rigidbody2D : Component
    {
        Vector2 currentVelocity;
        internal bool sleeping;

        public float angularVelocity;
        public float gravityScale = 1;
        /// <summary>A kinematic body keeps its velocity but feels no gravity.</summary>
        public bool isKinematic;

        /// <summary>Setting the velocity wakes the body.</summary>
        public Vector2 velocity
        {
            get { return currentVelocity; }
            set { currentVelocity = value; sleeping = false; }
        }

        public void Sleep() { sleeping = true; }
        public void WakeUp() { sleeping = false; }

        internal void Step(float dt)
        {
            if (sleeping)
            {
                return;
            }
            if (!isKinematic)
            {
                currentVelocity.y += Physics2D.gravity * gravityScale * dt;
            }
            if (currentVelocity.x != 0 || currentVelocity.y != 0)
            {
                transform.position = transform.position + (Vector3)(currentVelocity * dt);
            }
            if (angularVelocity != 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + angularVelocity * dt);
            }
        }
    }

    /// <summary>Boxes are axis-aligned; both shapes follow the transform's position and scale.</summary>
    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 center { get { return transform.TransformPoint(offset); } }
        internal abstract Vector2 half { get; }
        internal virtual bool round { get { return false; } }

        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D found = t.GetComponent<Rigidbody2D>();
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            Vector2 d = point - center;
            return round ? d.x * d.x + d.y * d.y <= half.x * half.x
                : Math.Abs(d.x) <= half.x && Math.Abs(d.y) <= half.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            if (round && other.round)
            {
                Vector2 d = other.center - center;
                float r = half.x + other.half.x;
                return d.x * d.x + d.y * d.y <= r * r;
            }
            if (!round && !other.round)
            {
                return Math.Abs(center.x - other.center.x) <= half.x + other.half.x
                    && Math.Abs(center.y - other.center.y) <= half.y + other.half.y;
            }
            Collider2D box = round ? other : this, circle = round ? this : other;
            Vector2 c = circle.center, b = box.center;
            Vector2 nearest = new Vector2(Math.Clamp(c.x, b.x - box.half.x, b.x + box.half.x),
                Math.Clamp(c.y, b.y - box.half.y, b.y + box.half.y));
            return circle.OverlapPoint(nearest);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 half
        {
            get { return new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2); }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool round { get { return true; } }
        internal override Vector2 half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Vector2(r, r);
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Unity's Physics2D.gravity is a settable Vector2, by default (0, -9.81); here it is a
        /// fixed float applied only to the y velocity.
        /// </summary>
        public const float gravity = -9.81f;

        /// <summary>With a zero direction this is a point test: the front-most (lowest z) collider wins.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D { point = origin };
            // The direction and distance arguments are never read, so every call is a point test
            // at origin, unlike Unity, which casts a ray along the direction and returns the first
            // collider it meets.
            foreach (Collider2D c in Host.Live<Collider2D>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(origin)
                    && (hit.collider == null || c.transform.position.z < hit.collider.transform.position.z))
                {
                    hit.collider = c;
                }
            }
            return hit;
        }
    }
}
