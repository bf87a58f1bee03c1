// Stand-in for Unity's UnityEngine.UI.Image (engine not available here): holds its values, draws nothing.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        float fill = 1f;

        public Sprite sprite;

        public float alphaHitTestMinimumThreshold;

        // 0..1, as Unity clamps it.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        // Blank sprites carry no pixel size, so the rect keeps its sizeDelta.
        public void SetNativeSize()
        {
        }
    }
}
