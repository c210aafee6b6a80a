using System;
using System.Linq;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;

/// <summary>
/// The game's small profile of a player (keys F1-F5, a player row's picture): the base shows the name and picture; an online
/// player's statistics come from the server, the rank badge from the player's ranked result of this online game.
/// </summary>
public class RENRATROSmallProfileManager : SmallProfileManager
{
    protected override void GetStatistics()
    {
        MessageManager.GameHub.Statistics(new GuidSignal(ID)).Done(signal =>
        {
            GamesPlayedText.text = signal.GameStatistics.PlayedMatches.ToString();
            GamesWonText.text = signal.GameStatistics.WonMatches.ToString();
            GamesLostText.text = signal.GameStatistics.LostMatches.ToString();
            ELOText.text = signal.GameStatistics.CurrentELOScore.ToString();
        });
    }

    protected override void GetRank()
    {
        var result = GameHolder.Instance.GetCurrentGameData().Data.NetworkGameInfos?.EloMatchResults?.FirstOrDefault(r => r.AccountId == ID);
        if (result != null)
        {
            RankImages[Convert.ToInt32(result.RankName.Substring(4))].gameObject.SetActive(true);
        }
    }
}
