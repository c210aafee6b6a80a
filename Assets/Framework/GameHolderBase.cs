using System;
using System.Collections.Generic;

/// <summary>A game the client holds: its state, and which of its players sit at this device or are AIs.</summary>
public class GameData<TGame, TPlayer, TStatistics>
{
    public TGame Data { get; set; }
    public bool IsLocal { get; set; }
    public List<Guid> LocalPlayers { get; set; } = new List<Guid>();
    public List<Guid> AiPlayers { get; set; } = new List<Guid>();
}

/// <summary>Holds every game of the client and which one is on screen.</summary>
public class GameHolderBase<TGame, TPlayer, TStatistics> : zfMonoBehaviourSingleton<GameHolderBase<TGame, TPlayer, TStatistics>>
{
    public Dictionary<Guid, GameData<TGame, TPlayer, TStatistics>> Games { get; } = new Dictionary<Guid, GameData<TGame, TPlayer, TStatistics>>();

    public Guid CurrentGameGuid { get; set; }

    /// <summary>The game on screen, or null when there is none.</summary>
    public GameData<TGame, TPlayer, TStatistics> GetCurrentGameData()
    {
        GameData<TGame, TPlayer, TStatistics> data;
        return Games.TryGetValue(CurrentGameGuid, out data) ? data : null;
    }
}
