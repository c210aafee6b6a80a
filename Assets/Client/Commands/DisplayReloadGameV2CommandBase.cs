using System;
using System.Collections.Generic;
using Assets._GarvoVoSharedScripts.MessageManagerNamespace;
using Assets.Scripts.Commands;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.Base.garvoVoMessaging;
using Promises;

/// <summary>
/// Rebuilds a stored game from its moves: a fresh game from the game's creation data, started, then every message
/// of its turn steps applied in order (silently, through the subclass's reload message manager). The rebuilt game is
/// held as the current game and shown; its AI seats get their AIs; then the end screen or the pending decision.
/// </summary>
public abstract class DisplayReloadGameV2CommandBase<TGame, TPlayer, TStatistics> : ICommand
    where TGame : IBaseGameBase
{
    protected TGame game;
    protected readonly bool isLocal;

    protected DisplayReloadGameV2CommandBase(TGame game, bool isLocal)
    {
        this.game = game;
        this.isLocal = isLocal;
    }

    /// <summary>Applies the stored moves to the rebuilt game (made by the subclass on the first message).</summary>
    protected ReloadMessageManagerBase<TGame> ReloadMessageManager { get; set; }

    protected abstract void HandleReloadMessageManagerMessage(garvoVoMessageBase action);

    /// <summary>A new game from the stored game's creation data.</summary>
    protected abstract TGame CreateGameFromAddtionalData(TGame game);

    /// <summary>Starts the new game silently, so that the stored moves can follow.</summary>
    protected abstract void StartGame(TGame game);

    protected abstract void AdditonalSetup();

    /// <summary>Asks the decision the rebuilt game waits for.</summary>
    protected abstract void DisplayReloadedGame();

    protected abstract void DisplayEndGame();

    protected abstract Promise AdditionalStartGameAnimations();

    protected abstract void InitAI(int index);

    public Promise<Exception> Execute()
    {
        var def = new Deferred<Exception>();
        try
        {
            TGame stored = game;
            game = CreateGameFromAddtionalData(stored);
            StartGame(game);
            foreach (TurnStep step in stored.TurnSteps)
            {
                foreach (garvoVoMessageBase action in step.Actions)
                {
                    HandleReloadMessageManagerMessage(action);
                }
            }
            game.TurnSteps = stored.TurnSteps;
            game.MetaGameInfos = stored.MetaGameInfos;
            game.NetworkGameInfos = stored.NetworkGameInfos;
            GameData<TGame, TPlayer, TStatistics> data = GameScreenStarter.Register<TGame, TPlayer, TStatistics>(game, isLocal);
            AdditonalSetup();
            GameScreenStarter.Show(game.Id, true, false).Done(() =>
            {
                Dictionary<Guid, IBasePlayerBase> players = game.BasePlayersDict();
                for (int i = 0; i < game.PlayerGuidsSorted.Count; i++)
                {
                    Guid id = game.PlayerGuidsSorted[i];
                    if (data.AiPlayers.Contains(id) || players[id].IsAI)
                    {
                        InitAI(i);
                    }
                }
                AdditionalStartGameAnimations().Done(() =>
                {
                    if (game.MetaGameInfos.GameEnded)
                    {
                        DisplayEndGame();
                    }
                    else
                    {
                        DisplayReloadedGame();
                    }
                    def.Resolve();
                });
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
