// Stand-in for the UnityDispatcher plug-in: RoundScrollGO only imports its namespace, nothing of it is called.
namespace UnityDispatcher
{
    internal static class Dispatcher
    {
    }
}
