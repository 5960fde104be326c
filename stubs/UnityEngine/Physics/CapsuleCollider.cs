// Stand-in for the Unity engine's physics: a capsule collider (its bounds are the capsule's box).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        /// <summary>Axis of the capsule: 0 = x, 1 = y, 2 = z.</summary>
        public int direction { get; set; } = 1;

        internal override Bounds ComputeWorldBounds()
        {
            return BoxToWorld(transform, center, CapsuleSize(radius, height, direction));
        }

        internal static Vector3 CapsuleSize(float radius, float height, int direction)
        {
            float d = 2f * radius;
            float h = Mathf.Max(height, d);
            switch (direction)
            {
                case 0: return new Vector3(h, d, d);
                case 2: return new Vector3(d, d, h);
                default: return new Vector3(d, h, d);
            }
        }
    }
}
