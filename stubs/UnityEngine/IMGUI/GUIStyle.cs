// Stand-in for the Unity engine's UI: GUIStyle and GUIStyleState (settings kept, nothing drawn).
using System;

namespace UnityEngine
{
    [Serializable]
    public sealed class GUIStyle
    {
        public string name = string.Empty;
        public int fontSize;

        public GUIStyle()
        {
        }
    }
}
