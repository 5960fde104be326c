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

        /// <summary>Host-facing: a silent clip standing for the named sound, lasting the given seconds.</summary>
        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, clipLength = length };
        }
    }
}
