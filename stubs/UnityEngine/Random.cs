// Stand-in for Unity's UnityEngine.Random (engine not available here).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // 0..1, both ends included.
        public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

        // max excluded.
        public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }

        // max included.
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}
