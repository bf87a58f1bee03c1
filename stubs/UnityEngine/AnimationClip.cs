// Stand-in for Unity's UnityEngine.AnimationClip (engine not available here): every clip lasts 1 s.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get { return 1f; } }
    }
}
