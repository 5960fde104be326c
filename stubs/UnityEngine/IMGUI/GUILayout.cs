// Stand-in for the Unity engine's UI: GUILayout, the automatic-layout immediate-mode GUI (same behaviour as GUI; no layout done).
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }

    public class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void BeginArea(Rect screenRect, GUIStyle style)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        /// <summary>
        /// Returns the position unchanged, unlike Unity, where scrolling moves it.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void FlexibleSpace()
        {
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Show(text);
        }

        /// <summary>
        /// Presses come from the host's label, not Unity's mouse clicks.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.DoButton(text);
        }
    }
}
