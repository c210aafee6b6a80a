using System;

/// <summary>Stands in for the server clock the turn deadlines are set by: without a server it is this machine's UTC time.</summary>
public class ServerTimeHolder : zfMonoBehaviourSingleton<ServerTimeHolder>
{
    public DateTime Time
    {
        get { return DateTime.UtcNow; }
    }
}
