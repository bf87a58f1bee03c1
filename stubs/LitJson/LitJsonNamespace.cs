// Stand-in for the LitJson library: the game only names its namespace in `using` lines, so it holds just this marker.
namespace LitJson
{
    internal static class LitJsonNamespace
    {
    }
}
