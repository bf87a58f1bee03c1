// Stand-in for Unity's UnityEngine.AudioClip (engine not available here); a blank named asset.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
