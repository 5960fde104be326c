// Stand-in for the Unity engine: audio clips as blank named placeholders that only know their length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float clipLength;

        AudioClip()
        {
        }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return clipLength; }
        }

        public int samples
        {
            get { return (int)(clipLength * frequency); }
        }

        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;

        /// <summary>Host-facing: a silent clip standing for the named sound, lasting the given seconds.</summary>
        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, clipLength = length };
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                channels = channels,
                frequency = frequency,
                clipLength = frequency > 0 ? (float)lengthSamples / frequency : 0f
            };
        }
    }
}
