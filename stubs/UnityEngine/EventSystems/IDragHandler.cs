// Stand-in for Unity's UnityEngine.EventSystems.IDragHandler (engine not available here); Engine's pointer events call it.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
