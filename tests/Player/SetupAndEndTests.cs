using System;
using System.IO;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using Xunit;

namespace Tests.Player
{
    /// <summary>The new-game screen, the Fire &amp; Ice setup and the end of a game, through the start program's screens.</summary>
    [Collection("Screens")]
    public class SetupAndEndTests
    {
        private const string Menu = "click Canvas/Menu/", S = Screens.S;

        [Fact]
        public void NewGameScreenSeatsAThirdPlayerOnTheChosenMapAndKeepsItsSettings()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string open = "click Canvas/Intro/ProductLogo/Continue\n" + Menu + "MainMenu/NewGame\n";
            string first = StartTests.RunPlayer(dir, open + string.Join("\n", new[] { "MapDropdown/FireIce1", "FireIceToggle", "MapScoreToggle",
                "SuffleToggle", "PlayerContainer/Player(Clone)", "StartButton" }.Select(c => Menu + "NewGame/" + c)) + "\nquit\n");
            Assert.Contains("Canvas/Menu/NewGame/MapDropdown/Label: FireIce1", first);
            Assert.Contains("Canvas/Menu/NewGame/Seat3/Player(Clone)/NameText: Player 3", first);
            Assert.Contains("Players/playerDataHolders2/NameText: Player", first);
            Assert.Contains("factionSelection/Dragonlords/Label: Dragonlords", first);

            string again = StartTests.RunPlayer(dir, open + "quit\n");
            foreach (string kept in new[] { "MapDropdown/Label: FireIce1", "BasicToggle: [off]", "FireIceToggle: [on]", "MapScoreToggle: [off]", "SuffleToggle: [on]" })
            {
                Assert.Contains("Canvas/Menu/NewGame/" + kept, again);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void FireAndIceSetupAsksTheVolcanoFactionForItsTerrainAfterTheFactionChoice()
        {
            Screens.ToMenu();
            Screens.Steps(Menu + "MainMenu/NewGame", Menu + "NewGame/MapDropdown/FireIce1", Menu + "NewGame/FireIceToggle",
                Menu + "NewGame/PlayerContainer/Player(Clone)", Menu + "NewGame/StartButton");
            Assert.True(Screens.Game.FireAndIce);
            Assert.Equal(3, Screens.Game.Players.Count);
            Screens.Steps(S + "Players/factionSelection/Dragonlords", S + "RaceView/AcceptButton", S + "Players/factionSelection/Yetis", S + "RaceView/AcceptButton",
                S + "TerraformView/Color2", S + "TerraformView/confirmButton", S + "Players/factionSelection/Witches");
            string ask = Screens.Steps(S + "RaceView/AcceptButton");
            Assert.Equal(GamePhases.ChooseVulcanColor, Screens.Game.GamePhase);
            Assert.Contains("Dragonlords chooses a starting terrain.", ask);
            Assert.Contains("TerraformView/Color1/Label: Plains", ask);

            string chosen = Screens.Steps(S + "TerraformView/Color1", S + "TerraformView/confirmButton");
            Assert.Equal(FieldColor.Fields, Screens.Game.ColorToVolcano);
            Assert.Contains("Dragonlords places a dwelling.", chosen);
        }

        [Fact]
        public void SixRoundsOfPassingEndOnTheScoreTableWhoseButtonLeadsBackToTheMenu()
        {
            Screens.Round1(out Guid ann, out Guid bob);
            string[] rows = { "PlayerInfos/playerInfos0", "PlayerInfos/playerInfos1" };
            string[] pass = { S + rows[0], S + "ActionView/Pass", S + "ActionView/confirmButton" };
            Screens.Steps(pass);
            Screens.Steps(S + "RoundScrolls/Blocker");
            Assert.Equal(ann, Screens.Game.CurrentPlayer);
            Assert.False(Screens.Game.Players[ann].HasPassed);

            string report = null;
            for (int turn = 0; turn < 12; turn++)
            {
                pass[0] = S + rows[Screens.Game.CurrentPlayer == ann ? 0 : 1];
                Screens.Steps(pass);
                if (turn < 10)
                {
                    Screens.Steps(S + "RoundScrolls/scrollsContainer/RoundScroll_" + Screens.Game.RoundScrolls.First(s => s.CurrentOwner == Guid.Empty).Type + "(Clone)",
                        S + "RoundScrolls/confirmButton");
                }
                report = Screens.Steps(Screens.End);
            }
            Assert.Equal(GamePhases.GameFinished, Screens.Game.GamePhase);
            foreach (var (id, i) in new[] { (ann, 0), (bob, 1) })
            {
                var player = Screens.Game.Players[id];
                Assert.Contains(S.Substring(6) + "Scores/Row" + i + "/Name: " + player.Name, report);
                Assert.Contains(S.Substring(6) + "Scores/Row" + i + "/Faction: " + new[] { "Witches", "Giants" }[i], report);
                Assert.Contains(S.Substring(6) + "Scores/Row" + i + "/Score: " + player.Score, report);
            }
            Assert.Contains("Scores/Row0/Name: (gone)", Screens.Steps(S + "EndGameControls/endButton"));
            Assert.Equal("RENRATRO - main menu", global::Player.Host.Visible()["Canvas/Menu/MainMenu/Title"]);
        }
    }
}
