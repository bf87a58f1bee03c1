// Stand-in for Unity's UnityEngine.SceneManagement namespace (engine not available here): src/ only imports it; there is one scene, never reloaded.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
