using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.RENRATROSpecific;
using garvoVo.BaseLogic.BaseController;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Matchmaking;
using garvoVo.BaseLogic.TurnSteps;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine;

/// <summary>
/// The account's online games ("my games"): MyGamesAPICall (the game's subclass) fetches them from the server as turn
/// steps and rebuilds each; Fill holds them in the game holder (the account's seat local, or played here by the AI that
/// took it over; the AI seats played here when the account created the game) and keeps the invitations to join. While an
/// online game is on screen, a turn of this device's seats goes to the server when it ends (SendTurn), and the other
/// accounts' turns are fetched as they come.
/// </summary>
public abstract class OnlinePlayManagerBase<TGame, TPlayer, TStatistics> : zfMonoBehaviourSingleton<OnlinePlayManagerBase<TGame, TPlayer, TStatistics>>
{
    /// <summary>The rules version online games are played by (the newer faction setup of FactionCreator).</summary>
    public const int RulesVersion = 40;

    /// <summary>Seconds between two looks at the server for the other accounts' turns.</summary>
    public float PollSeconds = 2f;

    protected Dictionary<Guid, TGame> allgames = new Dictionary<Guid, TGame>();

    /// <summary>Invitations of other accounts to their games, as last fetched.</summary>
    public List<NotifyCustomTwoPlayerGameCreated> Invitations { get; } = new List<NotifyCustomTwoPlayerGameCreated>();

    /// <summary>Called when Fill has held the fetched games.</summary>
    public event Action Filled;

    private float nextPoll;

    public abstract void MyGamesAPICall(Guid focusid);

    /// <summary>The held game was brought up to date: when it is on screen, it is shown at its new state.</summary>
    public virtual void UpdateGame(Guid gameid)
    {
        if (GameHolder.Instance.CurrentGameGuid == gameid)
        {
            MessageManager.Instance.EmptyQueues();
            MessageManager.Instance.DisplayReloadGameV2(GameHolder.Instance.Games[gameid].Data, false);
        }
    }

    protected abstract void RefitGame(TGame game);

    /// <summary>Starts a fetched game and applies its turn steps (through the reload message manager), keeping its server data.</summary>
    public static void RepopulateGameByTurnsteps(GameLogicController glc, Game game, RENRATRODummyMessageManager dummy, TurnStepAdditionalDataTuple tuple, ReloadMessageManager reload)
    {
        glc.StartGame(game, dummy);
        foreach (garvoVoMessageBase action in tuple.TurnSteps.SelectMany(step => step.Actions))
        {
            reload.HandleMessage(action);
        }
        game.TurnSteps = tuple.TurnSteps;
        game.NetworkGameInfos = new NetworkGameInfos
        {
            Version = RulesVersion,
            AdditionalGameData = tuple.AdditionalGameData,
            GameCreatorId = tuple.CreatorId,
            PureAIPlayers = tuple.AiPlayers,
            PlayerIds = tuple.Accepted
        };
        if (tuple.AdditionalGameData.NextTurnDueTime > 0)
        {
            game.MetaGameInfos.NextTurnDueTime = new DateTime(tuple.AdditionalGameData.NextTurnDueTime, DateTimeKind.Utc);
        }
    }

    /// <summary>
    /// Holds the fetched games (online games no longer listed are dropped, unless on screen) and the invitations; the
    /// focused game is opened.
    /// </summary>
    protected IEnumerator Fill(List<TGame> all, List<TGame> resumedHotseat, List<TGame> ai, List<NotifyCustomTwoPlayerGameCreated> toJoin, Guid focus)
    {
        var holder = GameHolder.Instance;
        Guid me = garvoVoIdentityManager.Instance.garvoVoId;
        List<Game> games = all.Concat(resumedHotseat).Concat(ai).Cast<object>().Cast<Game>().ToList();
        foreach (Guid gone in holder.Games.Where(g => !g.Value.IsLocal && g.Key != holder.CurrentGameGuid && !games.Any(game => game.Id == g.Key)).Select(g => g.Key).ToList())
        {
            holder.Games.Remove(gone);
            allgames.Remove(gone);
        }
        // A game whose overdue turn an AI took over from the account is rebuilt with the take-over: that AI plays the seat here.
        foreach (Game game in ai.Cast<object>().Cast<Game>())
        {
            RepopulateGameByTurnsteps(new GameLogicController(), game, new RENRATRODummyMessageManager(), MessageManager.GameHub.Record(game.Id), new ReloadMessageManager(true) { Game = game });
        }
        foreach (Game game in games)
        {
            GameData<Game, Player, Statistics> data;
            if (!holder.Games.TryGetValue(game.Id, out data))
            {
                data = new GameData<Game, Player, Statistics> { IsLocal = false };
                holder.Games[game.Id] = data;
            }
            bool newer = data.Data == null || data.Data.TurnSteps.Count < game.TurnSteps.Count;
            if (game.Id != holder.CurrentGameGuid || newer)
            {
                data.Data = game;
            }
            data.AiPlayers = game.PlayerGuidsSorted.Where(id => id == me ? game.Players[id].IsAI : game.NetworkGameInfos.GameCreatorId == me && game.NetworkGameInfos.PureAIPlayers.Contains(id)).ToList();
            data.LocalPlayers = game.PlayerGuidsSorted.Where(id => id == me && !data.AiPlayers.Contains(id)).ToList();
            if (game.Id == holder.CurrentGameGuid && newer)
            {
                UpdateGame(game.Id);
            }
        }
        Invitations.Clear();
        Invitations.AddRange(toJoin);
        yield return null;
        if (Filled != null)
        {
            Filled();
        }
        if (focus != Guid.Empty && holder.Games.ContainsKey(focus))
        {
            holder.CurrentGameGuid = focus;
            MessageManager.Instance.DisplayReloadGameV2(holder.Games[focus].Data, false);
        }
    }

    /// <summary>
    /// An online game on screen whose turn of this device's seats is over (the game waits for another seat, or ended):
    /// its queued moves go to the server as the turn's step, with the next turn's due time (TurnTimeHelper). A step the
    /// server refuses (the game ended meanwhile, e.g. given up) brings the game up to the server's state.
    /// </summary>
    public static void SendTurn()
    {
        MessageManager mm = MessageManager.Instance;
        GameData<Game, Player, Statistics> data = GameHolder.Instance == null ? null : GameHolder.Instance.GetCurrentGameData();
        if (mm.QueuedServerMessages.Count == 0 || data == null || data.IsLocal)
        {
            return;
        }
        Game game = data.Data;
        Guid next = ReloadMessageManager.DecidingPlayer(game);
        if (!game.MetaGameInfos.GameEnded && data.LocalPlayers.Contains(next))
        {
            return;
        }
        var step = new TurnStep();
        lock (mm.QueuedServerMessages)
        {
            step.Actions.AddRange(mm.QueuedServerMessages);
            mm.QueuedServerMessages.Clear();
        }
        game.TurnSteps.Add(step);
        TurnTimeHelper.SetNextTurnDueTime(game, data.LocalPlayers.FirstOrDefault(), next);
        MessageManager.GameHub.SendTurnStep(new TurnStepSignal
        {
            GameId = game.Id,
            TurnStep = step,
            GameEnded = game.MetaGameInfos.GameEnded,
            Ranks = game.MetaGameInfos.PlayerIdRankDictionary,
            NextTurnDueTime = game.MetaGameInfos.NextTurnDueTime.Ticks,
            NextPlayer = next
        }).Done(sent =>
        {
            if (!sent.Value)
            {
                Instance.UpdateGame(game.Id);
            }
        });
    }

    /// <summary>While another seat decides in the online game on screen, the server is asked now and then whether its turn came.</summary>
    protected virtual void Update()
    {
        GameData<Game, Player, Statistics> data = GameHolder.Instance == null ? null : GameHolder.Instance.GetCurrentGameData();
        if (data == null || data.IsLocal || Time.time < nextPoll || !MessageManager.Instance.AreQueuesEmpty() || MessageManager.Instance.QueuedServerMessages.Count > 0)
        {
            return;
        }
        nextPoll = Time.time + PollSeconds;
        TurnStepAdditionalDataTuple record = MessageManager.GameHub.Record(data.Data.Id);
        if (record != null && record.TurnSteps.Count > data.Data.TurnSteps.Count)
        {
            UpdateGame(data.Data.Id);
        }
    }
}
