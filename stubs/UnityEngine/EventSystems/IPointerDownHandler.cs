// Stand-in for Unity's UnityEngine.EventSystems.IPointerDownHandler (engine not available here); Engine's pointer events call it.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
