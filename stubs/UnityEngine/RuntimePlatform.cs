// Stand-in for Unity's UnityEngine.RuntimePlatform (engine not available here).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11
    }
}
