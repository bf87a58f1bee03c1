// Stand-in for Unity's UnityEngine.AnimatorStateInfo (engine not available here).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string state;

        public AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name) { return name == state; }
    }
}
