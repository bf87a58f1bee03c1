// Stand-in for Unity's UnityEngine.BoxCollider (engine not available here).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
    }
}
