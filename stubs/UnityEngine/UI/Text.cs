// Stand-in for Unity's UnityEngine.UI.Text (engine not available here): holds its text, draws nothing.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
