// Stand-in for the Unity engine: input state (keys, buttons, axes, pointer) as the host's commands set it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, int> pressedAt = new Dictionary<string, int>();
        static readonly Dictionary<string, int> releasedAt = new Dictionary<string, int>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Host: presses or releases a key or a button; GetKeyDown/GetButtonDown see it on the next frame only.</summary>
        public static void SetButton(string name, bool down)
        {
            name = name.ToLowerInvariant();
            if (down && held.Add(name)) pressedAt[name] = Time.frameCount + 1;
            if (!down && held.Remove(name)) releasedAt[name] = Time.frameCount + 1;
        }

        /// <summary>Host: holds an axis at a value (0 releases it).</summary>
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        internal static void Reset()
        {
            pressedAt.Clear();
            releasedAt.Clear();
            held.Clear();
            axes.Clear();
        }

        internal static void EndFrame()
        {
        }

        static bool Down(string name)
        {
            return pressedAt.TryGetValue(name.ToLowerInvariant(), out int f) && f == Time.frameCount;
        }

        static bool Up(string name)
        {
            return releasedAt.TryGetValue(name.ToLowerInvariant(), out int f) && f == Time.frameCount;
        }

        public static bool GetKey(string name) { return held.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyDown(string name) { return Down(name); }
        public static bool GetButton(string name) { return held.Contains(name.ToLowerInvariant()); }
        public static bool GetButtonDown(string name) { return Down(name); }
        public static bool GetButtonUp(string name) { return Up(name); }

        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out float v) ? v : 0f;
        }
    }
}
