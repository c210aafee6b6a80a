using System;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using Xunit;

namespace Tests.Player
{
    /// <summary>The cult board with a sent priest, and the power actions through the action menu.</summary>
    [Collection("Screens")]
    public class CultsTests
    {
        private const string S = Screens.S;

        /// <summary>Round 1 with Ann's bowls as later rounds' power income fills them (round 1 starts with bowl III empty).</summary>
        private static int[] Round1WithPower(out Guid ann, int bowl1, int bowl2, int bowl3)
        {
            Screens.Round1(out ann, out _);
            int[] r = Screens.Game.Players[ann].Ressources;
            (r[(int)RessourceType.ManaBlack], r[(int)RessourceType.ManaBlue], r[(int)RessourceType.ManaRed]) = (bowl1, bowl2, bowl3);
            return r;
        }

        [Fact]
        public void PriestIsPlacedOnTheAirTrackThroughTheCultBoard()
        {
            Screens.Round1(out _, out Guid bob);
            string scroll = "RoundScroll_" + Screens.Game.RoundScrolls.First(s => s.CurrentOwner == Guid.Empty).Type + "(Clone)";
            Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/Pass", S + "ActionView/confirmButton", S + "RoundScrolls/scrollsContainer/" + scroll,
                S + "RoundScrolls/confirmButton", Screens.End);
            string board = Screens.Steps(S + "PlayerInfos/playerInfos1", S + "ActionView/SendPriest", S + "ActionView/confirmButton");
            Assert.Contains(S.Substring(6) + "Cults/cultDataHolders3/CultFields1/MeepleSlots0/Label: Meeple_Wasteland", board);
            Screens.Steps(S + "Cults/cultDataHolders3", S + "PlaceSpendPriestPanel/PlaceButton", S + "Cults/confirmButton");
            Assert.Equal((bob, 4), (Screens.Game.AirPriestSlots[0].Owner, Screens.Game.Players[bob].Ressources[(int)RessourceType.Air]));
            string shown = Screens.Host.Step(S + "CultsButton");
            Assert.Contains("Cults/cultDataHolders3/PlacedPriests0/Label: Priest_Wasteland", shown);
            Assert.Contains("Cults/cultDataHolders3/CultFields4/MeepleSlots0/Label: Meeple_Wasteland", shown);
        }

        [Fact]
        public void SevenCoinsPowerActionSpendsFourPowerFromBowlThree()
        {
            int[] r = Round1WithPower(out _, 0, 8, 4);
            int coins = r[(int)RessourceType.Coin];
            Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/PowerAction", S + "ActionView/confirmButton", S + "PowerActions/powerActionDatas3",
                S + "PowerActions/confirmButton");
            Assert.Equal((4, 8, 0, coins + 7), (r[(int)RessourceType.ManaBlack], r[(int)RessourceType.ManaBlue], r[(int)RessourceType.ManaRed], r[(int)RessourceType.Coin]));
            Assert.True(Screens.Game.PowerActions[3].Exhausted);
        }

        [Fact]
        public void BridgeIsBuiltAcrossTheRiverWithThePowerAction()
        {
            int[] r = Round1WithPower(out _, 2, 7, 3);
            Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/PowerAction", S + "ActionView/confirmButton", S + "PowerActions/powerActionDatas0",
                S + "PowerActions/confirmButton", "click Game/Map/Field31");
            string built = Screens.Steps("click Game/Map/Field20", S + "ConfirmView/Confirm");
            Assert.False(Screens.Game.Map.FieldsAsList[31].Locked[20]);
            Assert.Equal(1, r[(int)RessourceType.BuiltBridges]);
            Assert.Contains("Game/Map/Bridge20_31/Label: 8/2 - 7/3 (Witches)", built);
        }
    }
}
