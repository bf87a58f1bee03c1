// Stand-in for Unity's UnityEngine.WaitForFixedUpdate (engine not available here): a coroutine goes on after the next FixedUpdate.
namespace UnityEngine
{
    public class WaitForFixedUpdate
    {
    }
}
