using System;
using garvoVo.Logic.RENRATRO.Model;
using Xunit;
using PlayerHost = Player.Host;

namespace Tests.Player
{
    [Collection("Screens")]
    public class SpecialTests
    {
        private const string S = Screens.S, Row = "Game/MainGameScreen/PlayerInfos/playerInfos0/";

        /// <summary>As Screens.Round1, with Ann (Witches) holding the bonus scroll of the type (a new game until the supply has it).</summary>
        private static Guid Round1WithScroll(int type)
        {
            Guid ann, bob;
            do
            {
                Screens.NewGame(out ann, out bob);
            } while (!Screens.Game.RoundScrolls.Exists(s => s.Type == type));
            Guid a = ann, b = bob;
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseFaction(FactionType.Witches, a));
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseFaction(FactionType.Giants, b));
            foreach (int f in new[] { 31, 43, 80, 68 })
            {
                Screens.Steps("click Game/Map/Field" + f, S + "ConfirmView/Confirm", Screens.End);
            }
            int scroll = Screens.Game.RoundScrolls.FindIndex(s => s.Type == type);
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseInteger(scroll == 0 ? 1 : 0, b));
            Screens.Host.Step(Screens.End);
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseInteger(scroll, a));
            return ann;
        }

        [Fact]
        public void TheWitchesRaiseTheirShippingWithThePriestOfTheirScrollAndTheRowShowsItAndTheirWorkers()
        {
            Guid ann = Round1WithScroll(1);
            Assert.Equal(Screens.Game.Players[ann].Ressources[(int)RessourceType.Worker].ToString(), PlayerHost.Visible()[Row + "WorkerText"]);
            string report = Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/UpgradeShip", S + "ActionView/confirmButton");
            Assert.Equal(1, Screens.Game.Players[ann].CurrentBoat);
            Assert.Contains(Row + "ShipsStatText: 1", report);
            Assert.Contains(Row + "PriesterText: 0", report);
        }

        [Fact]
        public void TheCultStepOfScroll7MovesTheWitchesUpOnTheChosenTrack()
        {
            Guid ann = Round1WithScroll(7);
            Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/SpecialAction", S + "ActionView/confirmButton",
                S + "ActionView/SpecialActions/Scroll7Button", S + "ActionView/SpecialActions/confirm7Button");
            string report = Screens.Steps(S + "Cults/cultDataHolders3", S + "Cults/confirmButton");
            Assert.Equal(3, Screens.Game.Players[ann].Ressources[(int)RessourceType.Air]);
            Assert.Contains(Row + "AirText: 3", report);
        }

        [Fact]
        public void KeysShowTheScoresAndChooseTerraformInTheActionMenu()
        {
            Screens.Round1(out Guid ann, out _);
            string scores = Screens.Steps("key H");
            Assert.Contains("Game/MainGameScreen/Scores/Row0/Faction: Witches", scores);
            Assert.Contains("Game/MainGameScreen/Scores/Row0/Score: " + Screens.Game.Players[ann].Score, scores);
            Assert.Contains(Screens.Line("InteractionChooseTerraformFieldCommand", "Witches"), Screens.Steps("key H", S + "PlayerInfos/playerInfos0", "key E"));
        }
    }
}
