using System;

/// <summary>Stands in for the server clock the turn deadlines are set by: this machine's UTC time, moved to the server's time when it tells it.</summary>
public class ServerTimeHolder : zfMonoBehaviourSingleton<ServerTimeHolder>
{
    private TimeSpan offset;

    public DateTime Time
    {
        get { return DateTime.UtcNow + offset; }
        set { offset = value - DateTime.UtcNow; }
    }
}
