// Stand-in for the Unity engine (no renderer): the Random number helpers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();
        static int s_Seed = Environment.TickCount;

        /// <summary>
        /// Seeded sequences differ from Unity's, whose generator isn't System.Random.
        /// </summary>
        public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return s_Rng.Next(minInclusive, maxExclusive);
            if (minInclusive > maxExclusive) return s_Rng.Next(maxExclusive + 1, minInclusive + 1);
            return minInclusive;
        }
    }
}
