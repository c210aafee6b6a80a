using System;
using Xunit;
using PlayerHost = Player.Host;

namespace Tests.Player
{
    [Collection("Screens")]
    public class PolishTests
    {
        private const string S = Screens.S, Hud = "Game/MainGameScreen/";

        [Fact]
        public void AfterAPassFromTheMenuTheSKeyOpensTheNextPlayersMenuAndTheIncomeLineSeparatesResources()
        {
            Screens.Round1(out Guid ann, out Guid bob);
            Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/Pass", S + "ActionView/confirmButton");
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseInteger(2, ann));
            Screens.Steps(Screens.End, "key S");
            Assert.True(ActionViewManager.Instance.shown);
            Assert.Contains(Hud + "ActionView/confirmButton/Label", PlayerHost.Visible().Keys);
            Screens.Steps("key W");
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseInteger(1, bob));
            Assert.Matches("gains [A-Za-z]+: [0-9]+   [A-Za-z]+: [0-9]+   ", Screens.Steps(Screens.End));
        }

        [Fact]
        public void F1AndAPlayerRowsPictureShowThePlayersSmallProfile()
        {
            Screens.Round1(out _, out _);
            Assert.Contains(Hud + "SmallProfile/Name: Ann", Screens.Steps("key F1"));
            Screens.Steps("key F1");
            Assert.False(SmallProfileManager.Instance.Shown);
            Assert.Contains(Hud + "SmallProfile/Name: Bob", Screens.Steps(S + "PlayerInfos/playerInfos1/ProfileImage"));
            Screens.Steps(S + "SmallProfile/Close");
        }
    }
}
