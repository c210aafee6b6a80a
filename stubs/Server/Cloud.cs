// Stand-in for the company's cloud client library: NotificationsManager only imports its namespace, nothing of it is called.
namespace Cloud
{
    internal static class Marker
    {
    }
}
