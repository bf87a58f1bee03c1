// Stand-in for Unity's UnityEngine.Camera (engine not available here): screen and world points map one to one.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public float fieldOfView = 60f;

        public Camera()
        {
            all.Add(this);
        }

        // The first enabled, active camera tagged "MainCamera", else the first enabled, active one.
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                Camera any = null;
                foreach (Camera c in all)
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (any == null) any = c;
                }
                return any;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
    }
}
