// Stand-in for Unity's UnityEngine.Screen (engine not available here): a 1080x1920 phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }
}
