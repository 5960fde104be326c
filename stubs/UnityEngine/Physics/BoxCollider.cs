// Stand-in for the Unity engine's physics: a box collider.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds ComputeWorldBounds()
        {
            return BoxToWorld(transform, center, size);
        }
    }
}
