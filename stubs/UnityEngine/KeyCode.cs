// Stand-in for Unity's UnityEngine.KeyCode (engine not available here).
namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97,
        D = 100
    }
}
