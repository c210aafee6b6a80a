using Net.Net;

/// <summary>
/// Stands in for the server connection's state (and its debug overlay switch): the client is online while the server
/// stand-in's folder (GAME_SERVER_DIR) is there; ShowDebugGui is kept for the bug-report command that turns it on.
/// </summary>
public class SRManager : zfMonoBehaviourSingleton<SRManager>
{
    public bool ShowDebugGui;

    public bool IsOnline
    {
        get { return ServerStore.Reachable; }
    }
}
