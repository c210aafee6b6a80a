// Stand-in for the FullSerializer plug-in: the files only import its namespace, so it holds just its serializer type.
namespace FullSerializer
{
    internal class fsSerializer
    {
    }
}
