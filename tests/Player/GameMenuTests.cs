using System;
using garvoVo.Logic.RENRATRO.Model;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Player
{
    [Collection("Screens")]
    public class GameMenuTests
    {
        private const string S = Screens.S;

        /// <summary>What a save must keep: the players (resources, VP, buildings), the map, the round and whose turn.</summary>
        private static string State(Game g) => JsonConvert.SerializeObject(new object[] { g.Players, g.Map.FieldsAsList, g.RoundIndex, g.CurrentPlayer });

        [Fact]
        public void AGameLeftForTheRunningGamesIsResumedFromTheListAsItWas()
        {
            Screens.Round1(out _, out _);
            Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/Terraform", S + "ActionView/confirmButton", "click Game/Map/Field44",
                S + "TerraformView/Color0", S + "TerraformView/confirmButton", S + "YesNoActionPanel/YesButton", Screens.End);
            Game left = Screens.Game;
            string before = State(left);
            string list = Screens.Steps(S + "MenuButton", S + "Menu/ToRunningGames");
            Assert.Contains("Running/Games/Game0/Label: Ann (Witches), Bob (Giants): round 1, Bob to play", list);
            GameHolder.Instance.Games.Remove(left.Id);
            string report = Screens.Host.Step("click Canvas/Menu/Running/Games/Game0");
            Assert.NotSame(left, Screens.Game);
            Assert.Equal(before, State(Screens.Game));
            Assert.Contains("--- " + Screens.Line("InteractionPlayerTurnCommand", "Giants") + " ---", report);
        }

        [Fact]
        public void BackspaceTakesBackExchangesAndAHalfDoneAction()
        {
            Screens.Round1(out _, out _);
            string start = State(Screens.Game);
            Screens.Steps(S + "ExchangesButton", S + "Exchanges/exchangeActionDatas5", S + "Exchanges/confirmButton", S + "PlayerInfos/playerInfos0",
                S + "ActionView/Terraform", S + "ActionView/confirmButton", "click Game/Map/Field44", S + "TerraformView/Color0", S + "TerraformView/confirmButton");
            Assert.NotEqual(start, State(Screens.Game));
            string report = Screens.Host.Step("key Backspace");
            Assert.Equal(start, State(Screens.Game));
            Assert.Contains("--- " + Screens.Line("InteractionPlayerTurnCommand", "Witches") + " ---", report);
        }

        [Fact]
        public void WhoGivesUpIsRankedLastAndTheEndScreenSaysSo()
        {
            Screens.Round1(out Guid ann, out Guid bob);
            Screens.Game.Players[ann].Score = 100;
            string report = Screens.Steps(S + "MenuButton", S + "Menu/Surrender", S + "YesNoActionPanel/YesButton");
            Assert.True(Screens.Game.MetaGameInfos.GameEnded);
            Assert.Equal(bob, Screens.Game.MetaGameInfos.WinnerId);
            Assert.Contains("Scores/TitleText: " + Screens.Line("Game Over Surrender", "Ann"), report);
            // Over: no move starts from the map or the action menu; the end screen taken back keeps its score table.
            Assert.DoesNotContain("TerraformView", Screens.Steps("click Game/Map/Field44"));
            Assert.DoesNotContain(Screens.Line("DisplayTerraformCommand", "Witches"), Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/Terraform", S + "ActionView/confirmButton"));
            Assert.DoesNotContain("Scores/", Screens.Steps(S + "LeftSideConsole/RevertButton"));
            Assert.Contains("Scores/Row0/Name: (gone)", Screens.Steps(S + "ScoresButton"));
            string file = UnityEngine.Application.persistentDataPath + "/games/" + Screens.Game.Id + ".gam";
            Screens.Steps(S + "EndGameControls/endButton");
            Assert.False(System.IO.File.Exists(file));
        }
    }
}
