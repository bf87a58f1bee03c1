// Stand-in for Unity's UnityEngine.RaycastHit (engine not available here); Physics fills it.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }
}
