// Stand-in for Unity's UnityEngine.WaitForEndOfFrame (engine not available here): a coroutine goes on after the frame's OnFrame, before its destroys.
namespace UnityEngine
{
    public class WaitForEndOfFrame
    {
    }
}
