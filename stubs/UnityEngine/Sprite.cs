// Stand-in for Unity's UnityEngine.Sprite (engine not available here); a blank named asset.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
