// Stand-in for Unity's UnityEngine.RectTransformUtility (engine not available here): screen and world points map one to one.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // The screen point relative to the rect's position; every point counts as inside.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }
}
