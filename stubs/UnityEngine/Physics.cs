// Stand-in for Unity's UnityEngine.Physics (engine not available here): a ray hits only the collider of the object under the pointer, at its position.
namespace UnityEngine
{
    public static class Physics
    {
        // Unity's default: every layer but Ignore Raycast.
        const int DefaultLayers = ~4;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Hit(origin, DefaultLayers, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Hit(ray.origin, layerMask, out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Hit(origin, DefaultLayers, out hit) ? new[] { hit } : new RaycastHit[0];
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray.origin, ray.direction, maxDistance); }

        // The pointed object gets a BoxCollider if it has no collider, as touching does.
        static bool Hit(Vector3 origin, int layerMask, out RaycastHit hit)
        {
            hit = new RaycastHit();
            GameObject g = Engine.pointed;
            if (g == null || !g.activeInHierarchy || (layerMask & 1 << g.layer) == 0) return false;
            Collider c = g.Raw<Collider>() ?? g.AddComponent<BoxCollider>();
            if (!c.enabled) return false;
            hit.collider = c;
            hit.point = g.transform.position;
            hit.distance = Vector3.Distance(origin, hit.point);
            return true;
        }
    }
}
