/// <summary>
/// Stands in for the server connection's state (and its debug overlay switch): there is no server, so the client is
/// never online; ShowDebugGui is kept for the bug-report command that turns it on.
/// </summary>
public class SRManager : zfMonoBehaviourSingleton<SRManager>
{
    public bool ShowDebugGui;

    public bool IsOnline
    {
        get { return false; }
    }
}
