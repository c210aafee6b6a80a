using System;
using garvoVo.Logic.RENRATRO.Controller.FactionCreators;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;
using Xunit;

namespace Tests.Player
{
    /// <summary>Moves of a whole Fire &amp; Ice game through the screens: a pass that scores, a volcano paid from bowl II, the Shapeshifters' action.</summary>
    [Collection("Screens")]
    public class FireIceGameTests
    {
        private const string S = Screens.S;

        [Fact]
        public void PassThatScoresKeepsThePassAndTheNewScroll()
        {
            Screens.Round1(out Guid ann, out _);
            var player = Screens.Game.Players[ann];
            // BON9: 1 VP per dwelling (Ann has two) on passing.
            Screens.Game.RoundScrolls[player.CurrentRoundScrollIndex].Type = 8;
            float score = player.Score;
            int free = Screens.Game.RoundScrolls.FindIndex(s => s.CurrentOwner == Guid.Empty);
            Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/Pass", S + "ActionView/confirmButton",
                S + "RoundScrolls/scrollsContainer/RoundScroll_" + Screens.Game.RoundScrolls[free].Type + "(Clone)", S + "RoundScrolls/confirmButton");
            player = Screens.Game.Players[ann];
            Assert.Equal((true, free, score + 2), (player.HasPassed, player.CurrentRoundScrollIndex, player.Score));
        }

        [Fact]
        public void DragonlordsTurnAHexToVolcanoWithATokenOfBowlTwo()
        {
            Screens.Round1(out Guid ann, out _);
            int[] r = Screens.Game.Players[ann].Ressources;
            FactionCreator.Create(Screens.Game.Players[ann], FactionType.Dragonlords, true);
            (r[(int)RessourceType.ManaBlack], r[(int)RessourceType.ManaBlue], r[(int)RessourceType.ManaRed]) = (0, 3, 0);
            string report = Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/Terraform", S + "ActionView/confirmButton", "click Game/Map/Field44",
                S + "TerraformView/Color0", S + "TerraformView/confirmButton");
            Assert.Equal(FieldColor.Volcano, Screens.Game.Map.FieldsAsList[44].Color);
            Assert.True(r[(int)RessourceType.ManaBlue] < 3);
            Assert.Contains("YesNoActionPanel/QuestionText: " + Screens.Line("OptionalPlaceHouse"), report);
        }

        [Fact]
        public void ShapeshiftersFindTheirStrongholdActionOnTheFeatButton()
        {
            Screens.Round1(out Guid ann, out _);
            var player = Screens.Game.Players[ann];
            FactionCreator.Create(player, FactionType.Shapeshifters, true);
            player.Ressources[(int)RessourceType.ManaRed] = 5;
            player.AdditionalActions.Add(new RENRATROActionBase { Type = ActionType.Shapeshift, Marker = MarkerType.FactionAction });
            string shown = Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/SpecialAction", S + "ActionView/confirmButton");
            Assert.Contains("ActionView/SpecialActions/FeatButton/FeatShapeshifters(Clone)/Label: Feat: Shapeshifters", shown);
            string asked = Screens.Steps(S + "ActionView/SpecialActions/FeatButton", S + "ActionView/SpecialActions/confirm7Button");
            Assert.Contains("Shapeshifters decides", asked);
        }
    }
}
