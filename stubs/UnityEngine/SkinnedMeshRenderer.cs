// Stand-in for Unity's UnityEngine.SkinnedMeshRenderer (engine not available here).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
