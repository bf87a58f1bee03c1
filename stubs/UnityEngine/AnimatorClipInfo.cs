// Stand-in for Unity's UnityEngine.AnimatorClipInfo (engine not available here).
namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        public AnimatorClipInfo(AnimationClip clip)
        {
            this.clip = clip;
        }

        public AnimationClip clip { get; }
    }
}
