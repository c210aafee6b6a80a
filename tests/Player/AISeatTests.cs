using System;
using System.IO;
using Xunit;

namespace Tests.Player
{
    /// <summary>An AI seat chosen on the new-game screen plays its decisions itself.</summary>
    public class AISeatTests
    {
        [Fact]
        public void AnAITileSeatedOnTheNewGameScreenChoosesItsFactionBeforeTheNextLine()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string output = StartTests.RunPlayer(dir, string.Join("\n", "click Canvas/Intro/ProductLogo/Continue", "click Canvas/Menu/MainMenu/NewGame",
                "click Canvas/Menu/NewGame/Seat2/Player(Clone)", "click Canvas/Menu/NewGame/PlayerContainer/AIEasy", "click Canvas/Menu/NewGame/StartButton",
                "click Game/MainGameScreen/Players/factionSelection/Witches", "click Game/MainGameScreen/RaceView/AcceptButton", "quit\n"));
            Assert.Contains("Canvas/Menu/NewGame/Seat2/AIEasy(Clone)/NameText: AI (Easy)", output);
            Assert.Matches("AI \\(Easy\\) picks [A-Za-z]+\\.\\s+Witches places a dwelling\\.", output);
            Directory.Delete(dir, true);
        }
    }
}
