// Stand-in for the game server's client hubs (namespace Net.Net). There is no server: the online screens,
// which bring their calls with them, get a plain in-process stand-in here.
namespace Net.Net
{
    /// <summary>The server's social hub (friends, notifications).</summary>
    public static class Social
    {
    }
}
