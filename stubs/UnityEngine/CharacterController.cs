// Stand-in for Unity's UnityEngine.CharacterController (engine not available here).
namespace UnityEngine
{
    public class CharacterController : Collider
    {
    }
}
