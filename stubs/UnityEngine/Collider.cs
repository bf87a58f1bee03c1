// Stand-in for Unity's UnityEngine.Collider (engine not available here); Physics and Engine.Touch use it.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }
}
