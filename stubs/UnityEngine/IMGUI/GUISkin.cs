// Stand-in for the Unity engine's UI: GUISkin, the set of styles used by the immediate-mode GUI.
namespace UnityEngine
{
    public sealed class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle { name = "box" };
        public GUIStyle label = new GUIStyle { name = "label" };
        public GUIStyle button = new GUIStyle { name = "button" };
        public GUIStyle window = new GUIStyle { name = "window" };
        public GUIStyle scrollView = new GUIStyle { name = "scrollview" };
    }
}
