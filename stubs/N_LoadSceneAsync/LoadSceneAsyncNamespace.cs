// Stand-in for the N_LoadSceneAsync scene loader: the game only names its namespace in a `using` line, so it holds just this marker.
namespace N_LoadSceneAsync
{
    internal static class LoadSceneAsyncNamespace
    {
    }
}
