// Stand-in for Unity's UnityEngine.UI.Outline (engine not available here): a text effect switched by enabled, draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Outline : UIBehaviour
    {
    }
}
