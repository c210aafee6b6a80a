using System;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using Xunit;

namespace Tests.Player
{
    /// <summary>Screen faults found when whole local games were played through the start program.</summary>
    [Collection("Screens")]
    public class LocalGameScreenTests
    {
        private const string S = Screens.S + "RoundScrolls/";

        // In setup, a scroll Bob took clicked first (its description), then a free one: Confirm takes the free one.
        [Fact]
        public void ATakenScrollClickedFirstLeavesThePickOpen()
        {
            Screens.NewGame(out Guid ann, out Guid bob);
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseFaction(FactionType.Witches, ann));
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseFaction(FactionType.Giants, bob));
            foreach (int f in new[] { 31, 43, 80, 68 })
            {
                Screens.Steps("click Game/Map/Field" + f, Screens.S + "ConfirmView/Confirm", Screens.End);
            }
            string Scroll(bool free) => S + "scrollsContainer/RoundScroll_" + Screens.Game.RoundScrolls.First(s => (s.CurrentOwner == Guid.Empty) == free).Type + "(Clone)";
            Screens.Steps(Scroll(true), S + "confirmButton", Screens.End);
            Screens.Steps(Scroll(false), Scroll(true));
            Assert.Contains("Witches takes bonus scroll", Screens.Steps(S + "confirmButton"));
        }

        // Shipping raised as far as the faction can: the action menu says so, not the first level's cost.
        [Fact]
        public void TheShippingAtItsLastLevelOffersNoFurtherStep()
        {
            Screens.Round1(out Guid ann, out _);
            garvoVo.Logic.RENRATRO.Model.Player witches = Screens.Game.Players[ann];
            witches.CurrentBoat = witches.MinBoat + witches.UpgradeBoatActions.Count;
            Assert.Contains(Screens.Line("NoBoat"), Screens.Steps(Screens.S + "PlayerInfos/playerInfos0", Screens.S + "ActionView/UpgradeShip"));
        }

        // A tutorial left at a step that an End turn goes on from: a local game's End turn shows no tutorial step.
        [Fact]
        public void ATutorialLeftMidwayDoesNotGoOnInALocalGame()
        {
            Screens.NewGame(out Guid ann, out Guid bob);
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseFaction(FactionType.Witches, ann));
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseFaction(FactionType.Giants, bob));
            MainGameScreenManager.Instance.TutorialStep = 203;
            Screens.Steps("click Game/Map/Field31", Screens.S + "ConfirmView/Confirm", Screens.End);
            Assert.Equal(203, MainGameScreenManager.Instance.TutorialStep);
        }
    }
}
