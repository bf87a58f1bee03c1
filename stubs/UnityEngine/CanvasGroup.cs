// Stand-in for Unity's UnityEngine.CanvasGroup (engine not available here): holds its alpha, draws nothing.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
