// Stand-in for Unity's UnityEngine.Animator (engine not available here): a trigger makes that name the current state.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        string state = "";

        public void SetTrigger(string name) { state = name; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }

        // One clip named after the current state, 1 s long.
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = state;
            return new[] { new AnimatorClipInfo(clip) };
        }
    }
}
