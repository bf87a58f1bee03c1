// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (engine not available here).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // The last enabled one, as in Unity.
        public static EventSystem current { get; set; }

        /// <summary>
        /// Stays current when disabled, unlike Unity.
        /// </summary>
        void OnEnable()
        {
            current = this;
        }

        // True when the object the host last pointed at is UI: it sits under a Canvas.
        public bool IsPointerOverGameObject()
        {
            for (Transform t = Engine.pointed == null ? null : Engine.pointed.transform; t != null; t = t.parent)
            {
                if (t.gameObject.Raw<Canvas>() != null) return true;
            }
            return false;
        }
    }
}
