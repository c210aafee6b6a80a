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

    /// <summary>Shows the list of running games, filled anew.</summary>
    public void RunningClicked()
    {
        RunningClicked(System.Guid.Empty);
    }

    /// <summary>Shows the list of running games, filled anew (online: with the account's games fetched), and opens that game.</summary>
    public void RunningClicked(System.Guid gameId)
    {
        RunningGamesManager._.Fill();
        zfTransitionQueueManager._.Play("MenuRunning");
        if (SRManager.Instance.IsOnline)
        {
            OnlinePlayManagerBase<TGame, TPlayer, TStatistics>.Instance.MyGamesAPICall(gameId);
        }
    }
}
