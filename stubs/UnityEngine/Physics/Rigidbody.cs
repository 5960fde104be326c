// Stand-in for the Unity engine's physics: a rigidbody that keeps its state; no simulation moves it.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public float mass { get; set; } = 1f;

        public Vector3 velocity { get; set; } = Vector3.zero;

        public Vector3 angularVelocity { get; set; } = Vector3.zero;

        /// <summary>Changes velocity as Unity would over one step; the velocity is kept, not integrated.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Impulse:
                    velocity = velocity + force / m;
                    break;
                case ForceMode.VelocityChange:
                    velocity = velocity + force;
                    break;
                case ForceMode.Acceleration:
                    velocity = velocity + force * Time.deltaTime;
                    break;
                default:
                    velocity = velocity + force * (Time.deltaTime / m);
                    break;
            }
        }
    }
}
