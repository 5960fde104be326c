// Stand-in for the Unity engine's UI: GUILayout, the automatic-layout immediate-mode GUI (same behaviour as GUI; no layout done).
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;

        internal GUILayoutOption(string kind, float value)
        {
            this.kind = kind;
            this.value = value;
        }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption("Width", width);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption("Height", height);
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void BeginArea(Rect screenRect, GUIStyle style)
        {
        }

        public static void BeginArea(Rect screenRect, string text)
        {
            GUI.Show(text);
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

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

        public static void Space(float pixels)
        {
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.Show(text);
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Show(text);
        }

        public static void Label(GUIContent content, params GUILayoutOption[] options)
        {
            GUI.Show(GUI.TextOf(content));
        }

        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Show(GUI.TextOf(content));
        }

        public static void Label(Texture image, params GUILayoutOption[] options)
        {
            GUI.Show(GUI.TextOf(image));
        }

        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Show(GUI.TextOf(image));
        }

        public static void Box(string text, params GUILayoutOption[] options)
        {
            GUI.Show(text);
        }

        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Show(text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.DoButton(text);
        }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.DoButton(text);
        }

        public static bool Button(GUIContent content, params GUILayoutOption[] options)
        {
            return GUI.DoButton(GUI.TextOf(content));
        }

        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.DoButton(GUI.TextOf(content));
        }

        public static bool Button(Texture image, params GUILayoutOption[] options)
        {
            return GUI.DoButton(GUI.TextOf(image));
        }

        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.DoButton(GUI.TextOf(image));
        }
    }
}
