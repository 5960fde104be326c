// Stand-in for the Unity engine's physics: a character controller; Move moves the transform, and a solid collider below stops a fall.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        // Starts on the ground, where the scenes place characters (nothing here would stop a first fall).
        private bool grounded = true;
        private Vector3 lastVelocity = Vector3.zero;

        public float height { get; set; } = 2f;

        public float radius { get; set; } = 0.5f;

        public Vector3 center { get; set; } = Vector3.zero;

        public float stepOffset { get; set; } = 0.3f;

        /// <summary>Grounded after a move whose y was zero or downward.</summary>
        public bool isGrounded
        {
            get { return grounded; }
        }

        /// <summary>Velocity of the last move (motion over the frame length).</summary>
        public Vector3 velocity
        {
            get { return lastVelocity; }
        }

        public CollisionFlags collisionFlags { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 target = transform.position + motion;
            bool landed = false;
            if (motion.y <= 0f)
            {
                // The feet may step up by stepOffset onto a solid top, and a fall stops on one.
                float feet = center.y - height / 2f;
                float? top = GroundTop(target, transform.position.y + feet + stepOffset);
                if (top.HasValue && target.y + feet <= top.Value)
                {
                    target.y = top.Value - feet;
                    landed = true;
                }
            }
            transform.position = target;
            float dt = Time.deltaTime;
            lastVelocity = dt > 0f ? motion / dt : Vector3.zero;
            grounded = landed || motion.y <= 0f;
            collisionFlags = grounded ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }

        /// <summary>The highest top, no higher than maxY, of the solid colliders under the point (not this character's own).</summary>
        float? GroundTop(Vector3 at, float maxY)
        {
            float? best = null;
            foreach (Collider c in Physics.LiveColliders())
            {
                if (c.isTrigger || c.transform.IsChildOf(transform.root)) continue;
                Bounds b = c.bounds;
                if (at.x < b.min.x || at.x > b.max.x || at.z < b.min.z || at.z > b.max.z || b.max.y > maxY + 0.001f) continue;
                if (!best.HasValue || b.max.y > best.Value) best = b.max.y;
            }
            return best;
        }

        internal override Bounds ComputeWorldBounds()
        {
            return BoxToWorld(transform, center, CapsuleCollider.CapsuleSize(radius, height, 1));
        }
    }
}
