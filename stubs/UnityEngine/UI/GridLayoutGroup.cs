// Stand-in for Unity's UnityEngine.UI.GridLayoutGroup (engine not available here): holds its values, lays nothing out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public int constraintCount = 2;
    }
}
