using System;
using System.Linq;
using Assets.Scripts.Bridges;
using Assets.Scripts.Commands;
using garvoVo.BaseLogic.BaseModel;
using Promises;

/// <summary>
/// Shows a game as it was saved or received (a local save, a running online game): holds it as the current game,
/// shows the game screen, then the end screen of an ended game (DisplayVictory) or the decision the game waits for.
/// </summary>
public abstract class DisplayReloadGameCommandBase<TGame, TPlayer, TStatistics> : ICommand
    where TGame : IBaseGameBase
{
    protected readonly TGame game;
    protected readonly bool isLocal;

    protected DisplayReloadGameCommandBase(TGame game, bool isLocal)
    {
        this.game = game;
        this.isLocal = isLocal;
    }

    /// <summary>The game's own setup before the screen is shown.</summary>
    protected abstract void AdditonalSetup();

    /// <summary>Brings the HUD up to the game's state once the screen is shown.</summary>
    protected abstract Promise AdditionalStartGameAnimations();

    public Promise<Exception> Execute()
    {
        var def = new Deferred<Exception>();
        try
        {
            GameScreenStarter.Register<TGame, TPlayer, TStatistics>(game, isLocal);
            AdditonalSetup();
            GameScreenStarter.Show(game.Id, true, false).Done(() => AdditionalStartGameAnimations().Done(() =>
            {
                if (game.MetaGameInfos.GameEnded)
                {
                    MessageManager.Instance.DisplayVictory(game.BasePlayersDict().Values.OrderByDescending(p => p.Score).Select(p => p.Id).ToList());
                }
                else
                {
                    GameControllerBridge.StartGame(game, MessageManager.Instance);
                }
                def.Resolve();
            }));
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
