// Stand-in for Unity's UnityEngine.Time (engine not available here): fixed frames of Engine.FrameTime.
namespace UnityEngine
{
    public static class Time
    {
        // scaled seconds and frames since Engine.Reset
        internal static float now;
        internal static int frames;

        public static float timeScale = 1;

        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }

        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
    }
}
