// Stand-in for Unity's UnityEngine.Input (engine not available here): the host's taps, drags and keys set it for the frames they span.
namespace UnityEngine
{
    public static class Input
    {
        internal static bool held, down, up;
        internal static KeyCode? key;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button) { return button == 0 && held; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        public static bool GetKeyDown(KeyCode key) { return Input.key == key; }
    }
}
