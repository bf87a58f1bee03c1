// Stand-in for OneP's InfinityBaseItem (OneP.InfinityScrollView): a row of an InfinityScrollView, told which index it shows.
using UnityEngine;

namespace OneP.InfinityScrollView
{
    public class InfinityBaseItem : MonoBehaviour
    {
        public int Index;

        public virtual void Reload(InfinityScrollView _infinity, int _index)
        {
            Index = _index;
        }
    }
}
