// Stand-in for the Unity engine's UI: GUISkin, the set of styles used by the immediate-mode GUI.
namespace UnityEngine
{
    public sealed class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle { name = "box" };
    }
}
