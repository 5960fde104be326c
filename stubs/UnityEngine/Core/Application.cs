// Stand-in for the Unity engine: the application (levels, data path, platform, quitting, URLs, screenshots) and the screen.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static string version = "1.0";
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "farm-game");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void LoadLevel(int index)
        {
            EngineLoop.RequestLoad(index);
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.RequestLoad(name);
        }

        public static void Quit()
        {
            EngineLoop.RequestQuit();
        }

        public static void OpenURL(string url)
        {
            System.Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>Writes a blank PNG (1x1) where the game asks for a screenshot, relative to persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            CaptureScreenshot(filename, 1);
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Convert.FromBase64String(BlankPng));
            System.Console.WriteLine("Screenshot: " + path);
        }

        const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";
    }

    /// <summary>The platforms that the game tells apart; the host plays an Android device (its share intents, ads and games service).</summary>
    public enum RuntimePlatform
    {
        Android = 11
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }
}
