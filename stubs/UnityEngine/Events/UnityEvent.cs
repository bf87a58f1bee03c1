// Stand-in for Unity's UnityEngine.Events.UnityEvent (engine not available here).
namespace UnityEngine.Events
{
    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }

        // Listeners added while it runs wait for the next Invoke, as in Unity.
        public void Invoke()
        {
            UnityAction now = calls;
            if (now != null) now();
        }
    }
}
