// Stand-in for Unity's UnityEngine.UI.Graphic (engine not available here): holds its values, draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        Material own;

        public Color color = Color.white;

        public bool raycastTarget = true;

        // Made on first use, one per graphic.
        public Material material
        {
            get
            {
                if (own == null) own = new Material(Shader.Find("UI/Default"));
                return own;
            }
            set { own = value; }
        }
    }
}
