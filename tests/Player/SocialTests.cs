using System.Text.RegularExpressions;
using Assets.Scripts.ABVSpecific;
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
    }
}
