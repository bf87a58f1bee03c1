// Stand-in for Unity's UnityEngine.LayerMask (engine not available here).
namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers; -1 for a name no layer has.
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                default: return -1;
            }
        }
    }
}
