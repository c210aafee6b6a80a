using System;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using Xunit;
using PlayerHost = Player.Host;

namespace Tests.Player
{
    [Collection("Screens")]
    public class UpgradeTests
    {
        private const string S = Screens.S, Yes = S + "YesNoActionPanel/YesButton", No = S + "YesNoActionPanel/NoButton";

        /// <summary>An upgrade through the action menu: the own row, UpgradeBuilding, the building, the choice (if any), Confirm.</summary>
        private static string Upgrade(int row, int field, params string[] choice)
        {
            string[] lines = { S + "PlayerInfos/playerInfos" + row, S + "ActionView/UpgradeBuilding", S + "ActionView/confirmButton", "click Game/Map/Field" + field };
            return Screens.Steps(lines.Concat(choice).Append(S + "ConfirmView/Confirm").ToArray());
        }

        private static string Question => PlayerHost.Visible()["Game/MainGameScreen/YesNoActionPanel/QuestionText"];

        /// <summary>Ann (Witches) makes a trading house of 31 (next to the Giants' 43), end of turn; Bob a trading house of 43.</summary>
        private static void TradingHouses(out Guid ann, out Guid bob)
        {
            Screens.Round1(out ann, out bob);
            Upgrade(0, 31);
            Assert.Equal(BuildingType.TradeHouse, Screens.Game.Map.FieldsAsList[31].Building);
            Screens.Steps(Screens.End);
            Upgrade(1, 43);
        }

        [Fact]
        public void TheWitchesTakeThePowerOfTheGiantsTradingHouseNextToTheirs()
        {
            TradingHouses(out Guid ann, out _);
            Assert.Equal("Take 2 power for 1 VP?", Question);
            float score = Screens.Game.Players[ann].Score;
            Screens.Steps(Yes);
            Assert.Equal(score - 1, Screens.Game.Players[ann].Score);
        }

        [Fact]
        public void TheWitchesTradingHouseBecomesATempleWithAFavourTile()
        {
            TradingHouses(out Guid ann, out _);
            Screens.Steps(No, Screens.End);
            Upgrade(0, 31, S + "CastleTemplePanel/TempleButton");
            Assert.Equal(BuildingType.Temple, Screens.Game.Map.FieldsAsList[31].Building);
            string report = Screens.Steps(S + "Miracles/miraclesContainer/Miracle_4(Clone)", S + "Miracles/confirmButton");
            Assert.Contains("Witches takes favour tile 4.", report);
            Assert.Equal(new[] { 4 }, Screens.Game.Players[ann].ClaimedMiracles);
            Assert.Equal("Take 2 power for 1 VP?", Question);
        }

        /// <summary>
        /// After the temple with FAV5 (towns of 6 power), Bob passes; Ann (given the workers and coins of later rounds) builds
        /// dwellings on 44 and 56, which link the temple to her dwelling on 68, and makes 44 a trading house: a town of 6.
        /// </summary>
        [Fact]
        public void TheWitchesFoundATownAndTakeATownTile()
        {
            TradingHouses(out Guid ann, out Guid bob);
            Screens.Steps(No, Screens.End);
            Upgrade(0, 31, S + "CastleTemplePanel/TempleButton");
            Screens.Steps(S + "Miracles/miraclesContainer/Miracle_4(Clone)", S + "Miracles/confirmButton", No, Screens.End,
                S + "PlayerInfos/playerInfos1", S + "ActionView/Pass", S + "ActionView/confirmButton");
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseInteger(2, bob));
            Screens.Steps(Screens.End);
            Screens.Game.Players[ann].Ressources[(int)RessourceType.Worker] = 20;
            Screens.Game.Players[ann].Ressources[(int)RessourceType.Coin] = 20;
            foreach (int field in new[] { 44, 56 })
            {
                Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/Terraform", S + "ActionView/confirmButton", "click Game/Map/Field" + field,
                    S + "TerraformView/Color0", S + "TerraformView/confirmButton", Yes, No, Screens.End);
            }
            Upgrade(0, 44);
            Assert.Equal("6", PlayerHost.Visible()["Game/MainGameScreen/Cities/cityCostText"]);
            string report = Screens.Steps(S + "Cities/citiesContainer/City_7(Clone)", S + "Cities/confirmButton");
            Assert.Contains("Witches takes town tile 7.", report);
            Assert.Equal(new[] { 7 }, Screens.Game.Players[ann].ClaimedCityBonuses);
            Assert.DoesNotContain("Game/MainGameScreen/Cities/confirmButton/Label", PlayerHost.Visible().Keys);
        }
    }
}
