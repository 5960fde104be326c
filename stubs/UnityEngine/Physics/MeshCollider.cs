// Stand-in for the Unity engine's physics: a mesh collider, which counts as its box (center, size; a unit box by default).
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public bool convex { get; set; }

        /// <summary>Stand-in only: the local box that takes the mesh's place.</summary>
        public Vector3 center { get; set; } = Vector3.zero;

        /// <summary>Stand-in only: the local box that takes the mesh's place.</summary>
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds ComputeWorldBounds()
        {
            return BoxToWorld(transform, center, size);
        }
    }
}
