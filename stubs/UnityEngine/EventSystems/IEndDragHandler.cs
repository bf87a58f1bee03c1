// Stand-in for Unity's UnityEngine.EventSystems.IEndDragHandler (engine not available here); Engine's pointer events call it.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
