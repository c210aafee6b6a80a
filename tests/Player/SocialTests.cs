using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.ABVSpecific;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Matchmaking;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.TurnSteps;
using garvoVo.Logic.RENRATRO.Model;
using Net.Net;
using Xunit;

namespace Tests.Player
{
    [Collection("Screens")]
    public class SocialTests
    {
        [Fact]
        public void TheParentalLockRefusesAWrongSumAndOpensTheBugReportOnTheRightOne()
        {
            Screens.ToMenu();
            ParameterHolder._.ParentalLockOn = true;
            foreach (bool right in new[] { false, true })
            {
                Screens.Host.Run(ReportBugManager._.ShowWithoutPromise);
                Match sum = Regex.Match(ParentalLockManager._.Question.text, @"(\d+) \+ (\d+)");
                int answer = int.Parse(sum.Groups[1].Value) + int.Parse(sum.Groups[2].Value) + (right ? 0 : 1);
                Screens.Steps("type Canvas/ParentalLock/Answer " + answer, "click Canvas/ParentalLock/Ok");
                Assert.Equal(right, ReportBugManager._.Shown);
                Assert.False(ParentalLockManager._.GetComponent<zfUGUITweener>().Shown);
            }
            Screens.Steps("click Canvas/ReportBug/Cancel");
        }

        [Fact]
        public void TheStoreAnsweringUnpaidLeavesADLCLockedAndAPaidOneIsBought()
        {
            var dlc = (TXMDLCManager)TXMDLCManager._;
            Screens.Host.Run(dlc.Init);
            Screens.Host.Run(dlc.DLCs[0].BuyClicked);
            Assert.Equal("Locked", dlc.DLCs[0].StateText.text);
            Assert.True(dlc.DLCs[0].BuyButton.gameObject.activeSelf);
            Screens.Steps("click Managers/LoadingBlocker/ActionButton");
            AppStore.SetPaid(dlc.DLCs[1].ProductId);
            Screens.Host.Run(dlc.Init);
            Assert.Equal("Bought", dlc.DLCs[1].StateText.text);
            Assert.Equal("Locked", dlc.DLCs[0].StateText.text);
        }
    
        [Fact]
        public void TheProfileShowsGamesAndEloTheServerComputesFromTwoEndedRankedGames()
        {
            Screens.ToMenu();
            Environment.SetEnvironmentVariable("GAME_SERVER_DIR", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
            Guid ann = Guid.NewGuid(), bob = Guid.NewGuid();
            foreach (Guid winner in new[] { ann, bob })
            {
                Guid id = Guid.NewGuid();
                var seats = new[] { ann, bob }.Select(p => new PlayerIdNamePic { Id = p, Name = p.ToString() }).ToList();
                ServerStore.Write(GameHub.Games, id, new TurnStepAdditionalDataTuple { Accepted = seats.Select(p => p.Id).ToList(),
                    AdditionalGameData = new RENRATROAdditionalGameData { GameId = id, SortedPlayerNamePairs = seats } });
                MessageManager.GameHub.SendTurnStep(new TurnStepSignal { GameId = id, TurnStep = new TurnStep(), GameEnded = true,
                    Ranks = new Dictionary<Guid, int> { { winner, 1 }, { winner == ann ? bob : ann, 2 } } });
            }
            var profile = RENRATROProfileManager._;
            profile.myID = ann;
            Screens.Host.Run(profile.ProfileClicked);
            Assert.Equal(new[] { "2", "1", "1", "999", "1016" }, new[] { profile.GamesPlayedText, profile.GamesWonText, profile.GamesLostText, profile.ELOText,
                RENRATROStatisticsManager._.HighestELOText }.Select(t => t.text));
            Screens.Host.Run(profile.ProfileClicked);
            Directory.Delete(ServerStore.Folder, true);
            Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
        }
    }
}
