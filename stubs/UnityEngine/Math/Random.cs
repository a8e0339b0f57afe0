// Stand-in for Unity's Random, written from the game's calls.

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // 0..1, both ends included.
        public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // max is left out; min when max <= min.
        public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
    }
}
