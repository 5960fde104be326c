// Stand-in for the Unity engine's UI: the immediate-mode GUI (buttons answer the host's `gui LABEL`; shown texts are recorded, nothing drawn).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        /// <summary>Set by the host's `gui LABEL`: the OnGUI button with this label reports a press in the next OnGUI pass.</summary>
        public static string pressedLabel;

        /// <summary>True once a button took pressedLabel in the current (or last) OnGUI pass.</summary>
        public static bool pressTaken;

        /// <summary>Texts shown by labels, boxes, textures and window titles in the last OnGUI pass (for the host's `show`).</summary>
        public static readonly List<string> shownTexts = new List<string>();

        /// <summary>Labels of the buttons shown in the last OnGUI pass (for the host's `show`).</summary>
        public static readonly List<string> shownButtons = new List<string>();

        static GUISkin s_Skin;
        static Color s_Color = Color.white;
        static Color s_BackgroundColor = Color.white;
        static Color s_ContentColor = Color.white;
        static bool s_Enabled = true;

        public static GUISkin skin
        {
            get
            {
                if (s_Skin == null) s_Skin = new GUISkin();
                return s_Skin;
            }
            set { s_Skin = value; }
        }

        public static bool changed { get; set; }

        /// <summary>The engine calls this before each frame's OnGUI pass.</summary>
        internal static void BeginFrame()
        {
            shownTexts.Clear();
            shownButtons.Clear();
            pressTaken = false;
            s_Color = Color.white;
            s_BackgroundColor = Color.white;
            s_ContentColor = Color.white;
            s_Enabled = true;
            changed = false;
        }

        /// <summary>The engine calls this after each frame's OnGUI pass: a press lasts one pass.</summary>
        internal static void EndFrame()
        {
            pressedLabel = null;
        }

        static string Normalize(string label)
        {
            if (label == null) return string.Empty;
            string s = label.Replace("\\n", " ").Replace("\r", " ").Replace("\n", " ");
            return Regex.Replace(s, @"\s+", " ").Trim();
        }

        /// <summary>
        /// Records a button and tells whether the host pressed it. The label matches as written, or
        /// with its line breaks (real or written \n) read as spaces. One press goes to one button.
        /// </summary>
        internal static bool DoButton(string label)
        {
            string shown = label ?? string.Empty;
            shownButtons.Add(shown);
            if (!s_Enabled || pressTaken || pressedLabel == null) return false;
            if (shown != pressedLabel && Normalize(shown) != Normalize(pressedLabel)) return false;
            pressTaken = true;
            changed = true;
            return true;
        }

        internal static void Show(string text)
        {
            if (!string.IsNullOrEmpty(text)) shownTexts.Add(text);
        }

        /// <summary>Shows the title and runs the window's contents at once; the window keeps its rectangle.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Show(text);
            if (func != null) func(id);
            return clientRect;
        }
    }
}
