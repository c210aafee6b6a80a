// Stand-in for the plug-in whose namespace Key MainGameScreenManager imports: nothing of it is called.
namespace Key
{
    internal static class Marker
    {
    }
}
