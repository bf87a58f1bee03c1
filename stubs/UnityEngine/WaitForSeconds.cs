// Stand-in for Unity's UnityEngine.WaitForSeconds (engine not available here): a coroutine waits that much scaled time.
namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
