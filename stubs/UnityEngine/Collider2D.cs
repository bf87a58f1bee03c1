// Stand-in for Unity's UnityEngine.Collider2D (engine not available here); Engine.Touch uses it.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }
}
