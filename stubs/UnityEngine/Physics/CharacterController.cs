// Stand-in for the Unity engine's physics: a character controller; Move moves the transform, nothing blocks it.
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

        public float slopeLimit { get; set; } = 45f;

        public float stepOffset { get; set; } = 0.3f;

        public float skinWidth { get; set; } = 0.08f;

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
            transform.position = transform.position + motion;
            float dt = Time.deltaTime;
            lastVelocity = dt > 0f ? motion / dt : Vector3.zero;
            grounded = motion.y <= 0f;
            collisionFlags = grounded ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }

        /// <summary>Moves by speed (units per second) along x and z; the y of speed is ignored, as in Unity.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
            return grounded;
        }

        internal override Bounds ComputeWorldBounds()
        {
            return BoxToWorld(transform, center, CapsuleCollider.CapsuleSize(radius, height, 1));
        }
    }
}
