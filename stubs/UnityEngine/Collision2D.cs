// Stand-in for Unity's UnityEngine.Collision2D (engine not available here); Engine.Touch fills it.
namespace UnityEngine
{
    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }
}
