// Stand-in for Unity's UnityEngine.UI.MaskableGraphic (engine not available here).
namespace UnityEngine.UI
{
    public class MaskableGraphic : Graphic
    {
    }
}
