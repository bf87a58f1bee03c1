// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (engine not available here); Engine's pointer events fill it.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public Camera enterEventCamera;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }
}
