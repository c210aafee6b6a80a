using System;
using Assets.Scripts.Commands;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.Base.garvoVoMessaging;
using Promises;

/// <summary>
/// Replays a stored game: the subclass rebuilds the game as it started (no seat is played on this device), the base
/// holds it as the current game, shows it with the replay controls and hands the message manager its next step:
/// each InteractionAdvanceReplay (the replay controls, or the message manager while playing) applies the next stored
/// message of the turn steps as if it came from the server.
/// </summary>
public abstract class DisplayReplayGameCommandBase<TGame, TPlayer, TStatistics> : ICommand
    where TGame : IBaseGameBase
{
    protected readonly GameReplayData data;

    private int turnStep;
    private int action;

    protected DisplayReplayGameCommandBase(GameReplayData data)
    {
        this.data = data;
    }

    /// <summary>The game as it started.</summary>
    protected abstract GameData<TGame, TPlayer, TStatistics> CreateGameData();

    protected abstract Promise AdditionalStartGameAnimations();

    public Promise<Exception> Execute()
    {
        var def = new Deferred<Exception>();
        try
        {
            GameData<TGame, TPlayer, TStatistics> gameData = CreateGameData();
            GameHolderBase<TGame, TPlayer, TStatistics> holder = zfMonoBehaviourSingleton<GameHolderBase<TGame, TPlayer, TStatistics>>._;
            holder.Games[data.GameId] = gameData;
            holder.CurrentGameGuid = data.GameId;
            Promise shown = GameScreenStarter.Show(data.GameId, true, false);
            // A replay is not saved as a local game, and giving it up just leaves it.
            MainGameScreenManager._.Reloading = true;
            shown.Done(() => AdditionalStartGameAnimations().Done(() =>
            {
                ReplayManager.Instance.TurnStepIndex = 0;
                ReplayManager.Instance.ActionIndex = 0;
                ReplayManager.Instance.Playing = true;
                ReplayManager.Instance.ToggleControls(true);
                MessageManager.Instance.StartReplay(AdvanceReplay);
                def.Resolve();
            }));
        }
        catch (Exception e)
        {
            def.Reject(e);
        }
        return def.Promise();
    }

    /// <summary>Applies the next stored message; false (and the replay controls hidden) when none is left.</summary>
    public bool AdvanceReplay()
    {
        while (turnStep < data.TurnSteps.Count && action >= data.TurnSteps[turnStep].Actions.Count)
        {
            turnStep++;
            action = 0;
        }
        ReplayManager.Instance.TurnStepIndex = turnStep;
        ReplayManager.Instance.ActionIndex = action;
        if (turnStep >= data.TurnSteps.Count)
        {
            ReplayManager.Instance.Playing = false;
            ReplayManager.Instance.ToggleControls(false);
            return false;
        }
        garvoVoMessageBase message = data.TurnSteps[turnStep].Actions[action++];
        MessageManager.Instance.HandleMessage(message);
        return true;
    }

    // A screen being loaded writes no line in the game log.
    public string MessageAsString()
    {
        return "";
    }
}
