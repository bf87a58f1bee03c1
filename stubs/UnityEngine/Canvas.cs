// Stand-in for Unity's UnityEngine.Canvas (engine not available here); draws nothing.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}
