// Stand-in for Unity's UnityEngine.SystemLanguage (engine not available here).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22
    }
}
