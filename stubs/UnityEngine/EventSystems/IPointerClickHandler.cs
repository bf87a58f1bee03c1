// Stand-in for Unity's UnityEngine.EventSystems.IPointerClickHandler (engine not available here); Engine's pointer events call it.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
