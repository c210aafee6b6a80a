using System;
using System.Collections.Generic;
using Assets.Scripts.Bridges;
using Assets.Scripts.Commands;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using Promises;

/// <summary>
/// Starts a new game: the game's subclass creates the game data, the base adds its AI and local seats, holds it as
/// the current game, lets the subclass set up the AIs, shows the game screen and starts the game in the logic.
/// </summary>
public abstract class DisplayStartGameCommandBase<TGame, TPlayer, TStatistics> : ICommand
    where TGame : IBaseGameBase
{
    protected readonly bool local;
    protected readonly GameType gameType;
    protected readonly Guid[] aiplayers;
    protected readonly List<PlayerIdNamePic> PlayerIdNamePics;
    protected readonly Guid[] localplayers;
    protected readonly Guid gameId;
    protected readonly int turntimeminutes;
    protected readonly IAdditionalGameData additionalGameData;

    protected DisplayStartGameCommandBase(bool local, GameType gameType, Guid[] aiplayers, List<PlayerIdNamePic> playerIdNamePics, Guid[] localplayers, Guid gameid, int turntimeminutes, IAdditionalGameData additionalGameData)
    {
        this.local = local;
        this.gameType = gameType;
        this.aiplayers = aiplayers ?? new Guid[0];
        PlayerIdNamePics = playerIdNamePics;
        this.localplayers = localplayers ?? new Guid[0];
        gameId = gameid;
        this.turntimeminutes = turntimeminutes;
        this.additionalGameData = additionalGameData;
    }

    /// <summary>The new game, not yet started.</summary>
    protected abstract GameData<TGame, TPlayer, TStatistics> CreateGameData();

    /// <summary>Binds an AI to each AI seat of the held game.</summary>
    protected abstract void InitAIs(Guid gameId);

    public Promise<Exception> Execute()
    {
        var def = new Deferred<Exception>();
        try
        {
            GameData<TGame, TPlayer, TStatistics> data = CreateGameData();
            Dictionary<Guid, IBasePlayerBase> players = data.Data.BasePlayersDict();
            foreach (Guid ai in aiplayers)
            {
                data.AiPlayers.Add(ai);
                players[ai].IsAI = true;
            }
            data.LocalPlayers.AddRange(localplayers);
            GameHolderBase<TGame, TPlayer, TStatistics> holder = zfMonoBehaviourSingleton<GameHolderBase<TGame, TPlayer, TStatistics>>._;
            holder.Games[gameId] = data;
            holder.CurrentGameGuid = gameId;
            InitAIs(gameId);
            GameScreenStarter.Show(gameId, false, false).Done(() =>
            {
                GameControllerBridge.StartGame(data.Data, MessageManager.Instance);
                def.Resolve();
            });
        }
        catch (Exception e)
        {
            def.Reject(e);
        }
        return def.Promise();
    }

    // A screen being loaded writes no line in the game log.
    public string MessageAsString()
    {
        return "";
    }
}
