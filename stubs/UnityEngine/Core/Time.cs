// Stand-in for the Unity engine: frame time, with one fixed frame length scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The unscaled length of one frame, in seconds.</summary>
        public const float FrameLength = 0.05f;

        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static float levelLoadTime;

        public static float deltaTime
        {
            get { return FrameLength * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return FrameLength; }
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledTime += FrameLength;
            time += deltaTime;
        }
    }
}
