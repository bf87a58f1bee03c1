// Stand-in for Unity's UnityEngine.EventSystems.IBeginDragHandler (engine not available here); Engine's pointer events call it.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
