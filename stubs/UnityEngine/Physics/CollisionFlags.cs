// Stand-in for the Unity engine's physics: the flags CharacterController.Move returns.
namespace UnityEngine
{
    [System.Flags]
    public enum CollisionFlags
    {
        None = 0,
        Below = 4
    }
}
