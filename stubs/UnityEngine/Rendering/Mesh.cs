// Stand-in for the Unity engine: meshes as blank named placeholders and the MeshFilter that holds one.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Mesh()
        {
        }

        public Mesh(string name)
        {
            this.name = name;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }
}
