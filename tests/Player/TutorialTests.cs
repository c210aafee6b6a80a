using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Player.Screens;

namespace Tests.Player
{
    [Collection("Screens")]
    public class TutorialTests
    {
        /// <summary>
        /// Tutorial 0 from the main menu's button to its end: Next, the score tab where the steps ask for it, a click no step
        /// asks for refused, the opponent's hex turned by step 13, "No" on going on back to the menu; no local game saved.
        /// </summary>
        [Fact]
        public void TutorialZeroFromTheMenuBackToTheMenu()
        {
            ToMenu();
            MainGameScreenManager main = MainGameScreenManager.Instance;
            Host.Run(() => GameObject.Find("Canvas/Menu/MainMenu/Tutorial").GetComponent<Button>().onClick.Invoke());
            Assert.True(main.InTutorial);
            Guid tutorial = GameHolder.Instance.CurrentGameGuid;
            string next = S + "TutorialScreen/NextButton";
            Steps(Enumerable.Repeat(next, 7).ToArray());
            Assert.Equal(8, main.TutorialStep);
            Assert.Contains("Not on screen", Steps(S + "CultsButton", next));
            Assert.Equal(8, main.TutorialStep);
            Assert.Contains("Scores/Row1/Faction: Dwarves", Steps(S + "ScoresButton"));
            Steps(next, next, next, S + "ScoresButton");
            Assert.Contains(Line("DisplayTerraformFieldCommand", "11/3", Line("FieldColor_Fields")), Steps(next));
            Assert.Contains("QuestionText: " + Line("ContinueTutorial"), Steps(next, next, next, next));
            Steps(S + "YesNoActionPanel/NoButton");
            Assert.Equal(Guid.Empty, GameHolder.Instance.CurrentGameGuid);
            Assert.Contains("MainMenu/Tutorial/Label", Host.Step("show"));
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "games", tutorial + ".gam")));
        }
    }
}
