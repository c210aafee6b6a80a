/// <summary>The main menu: FullyLoaded brings it in once the intro or a game has left the screen.</summary>
public class MenuScreenManagerBase<TGame, TPlayer, TStatistics> : zfMonoBehaviourSingleton<MenuScreenManagerBase<TGame, TPlayer, TStatistics>>
{
    public bool Loaded { get; private set; }

    /// <summary>Set when games are played one after another without a person (automatic matchmaking).</summary>
    public bool AutoMatchMake;

    public void FullyLoaded(bool showMenu = true)
    {
        Loaded = true;
        if (showMenu)
        {
            zfTransitionQueueManager._.Play("MenuStart");
        }
    }

    /// <summary>Shows the list of running games.</summary>
    public void RunningClicked()
    {
        zfTransitionQueueManager._.Play("MenuRunning");
    }

    /// <summary>Shows the list of running games with the account's online games fetched anew, and opens that game.</summary>
    public void RunningClicked(System.Guid gameId)
    {
        RunningClicked();
        OnlinePlayManagerBase<TGame, TPlayer, TStatistics>.Instance.MyGamesAPICall(gameId);
    }
}
