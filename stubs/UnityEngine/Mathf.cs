// Stand-in for Unity's UnityEngine.Mathf (engine not available here).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }

        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

        public static int Min(int a, int b) { return a < b ? a : b; }

        public static int Max(int a, int b) { return a > b ? a : b; }

        public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

        // Moves current towards target by at most maxDelta degrees, taking the short way round 360.
        public static float MoveTowardsAngle(float current, float target, float maxDelta)
        {
            float delta = (target - current) % 360f;
            if (delta < 0f) delta += 360f;
            if (delta > 180f) delta -= 360f;
            if (Math.Abs(delta) < maxDelta) return target;
            return current + Math.Sign(delta) * maxDelta;
        }
    }
}
