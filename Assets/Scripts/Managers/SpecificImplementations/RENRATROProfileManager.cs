/*
 * Profile screen that requests this profile's statistics by ID and shows the match counts and ELO
 * score. On success, the stats manager is initialized with the reply cast to this game's
 * Statistics. On failure, an error blocker appears whose Ok button hides it and calls
 * ProfileClicked.
 */
using garvoVo.Logic.RENRATRO.Model;
using Assets.Scripts.RENRATROControls;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Statistics;

public class RENRATROProfileManager : ProfileManagerBase
{
    protected override void LoadStatistics()
    {
        // Cleared before the request, so the stats manager holds no old data while waiting or
        // after a failure.
        zfMonoBehaviourSingleton<StatisticsManager<Statistics>>.Instance.Clear();
        MessageManager.GameHub.Statistics(new GuidSignal(ID)).Done(delegate (StatisticsReplySignal signal)
        {
            GamesLostText.text = signal.GameStatistics.LostMatches.ToString();
            GamesPlayedText.text = signal.GameStatistics.PlayedMatches.ToString();
            GamesWonText.text = signal.GameStatistics.WonMatches.ToString();
            FriendlyGamesLostText.text = signal.GameStatistics.LostFriendlyMatches.ToString();
            FriendlyGamesPlayedText.text = signal.GameStatistics.PlayedFriendlyMatches.ToString();
            FriendlyGamesWonText.text = signal.GameStatistics.WonFriendlyMatches.ToString();

            //ELO
            ELOText.text = signal.GameStatistics.CurrentELOScore.ToString();

            zfMonoBehaviourSingleton<StatisticsManager<Statistics>>.Instance.Init((Statistics)signal.GameStatistics);
        }).Fail(delegate (System.Exception reply)
        {
            zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.ShowBlock("An error occured", "Ok", delegate ()
            {
                zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.HideBlock();
                ProfileClicked();
            });
        });
    }
}
