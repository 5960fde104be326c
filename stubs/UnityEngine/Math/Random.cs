// Stand-in for the Unity engine: Random (seedable xorshift128 generator, as Unity uses).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint s0;
        private static uint s1;
        private static uint s2;
        private static uint s3;
        private static int currentSeed;

        static Random()
        {
            // Unity picks a fresh seed at start; InitState / seed make the sequence repeatable.
            InitState(Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            currentSeed = seed;
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        public static int seed
        {
            get { return currentSeed; }
            set { InitState(value); }
        }

        private static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        /// <summary>A number in [0, 1], both ends included.</summary>
        public static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
        }

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int in [min, max): the max is never returned (min when both are equal).</summary>
        public static int Range(int min, int max)
        {
            if (max > min) return (int)(min + (long)(NextUInt() % (uint)((long)max - min)));
            if (max < min) return (int)(min - (long)(NextUInt() % (uint)((long)min - max)));
            return min;
        }
    }
}
