using System;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;
using Xunit;

namespace Tests.Logic
{
    public class EnumNameTests
    {
        // Every value prints its own name (the game log shows these names).
        [Theory]
        [InlineData(typeof(FactionType), "Witches Auren Halflings Cultists Alchemists Darklings Engineers Dwarves Mermaids Swarmlings ChaosMagicians Giants Fakirs Nomads IceMaidens Yetis Acolytes Dragonlords Shapeshifters Riverwalkers None Unknown")]
        [InlineData(typeof(RessourceType), "Coin Worker Priest Fire Water Earth Air ManaBlack ManaBlue ManaRed PriestKey HouseCounter TradeHouseCounter TempleCounter CastleCounter SanctuaryCounter BuiltBridges Shovel PriestsOwned ManaBurn BONUSCARD NUM_RESOURCE_TYPES")]
        [InlineData(typeof(FieldColor), "Fields Swamp Lake Forest Mountain Wasteland Desert Colorless Ice Volcano River None")]
        [InlineData(typeof(ActionType), "Pass Terraform TerraformToColor PlaceHouse RiverwalkerPlaceHouse UpgradeBuilding UpgradeBoat UpgradeShovel PlacePriestForCult SpendPriestForCult EarnChosenCult Optional PayChosenCult EarnNeighboringMana EarnRessource PlaceBridge ChooseMiracle DoubleAction ChooseCityBonus MermaidCityConnection Shapeshift UnlockTerrain")]
        [InlineData(typeof(IncomeSource), "None Round Terraform HouseLevel TradeHouseLevel TempleLevel CastleLevel SanctuaryLevel ShovelLevel BoatLevel WorkerPriest GroundGain Exchange_1 Exchange_2 Exchange_3 Exchange_4 Exchange_5 Exchange_6 Exchange_7 Exchange_8 Feat_1 Feat_2 Feat_3 Feat_4 Feat_5 Feat_6 Feat_7 Feat_8 Feat_9 Feat_10 Feat_11 Feat_12 Miracle_Coins_1 Miracle_Coins_2 Miracle_Coins_3 Miracle_Coins_4 Miracle_Coins_5 Miracle_Coins_6 RoundScroll Pass PowerAction PowerAction1 RoundPower_Water RoundPower_Earth RoundPower_Air")]
        public void EveryValuePrintsItsOwnName(Type type, string names)
        {
            Assert.Equal(names, string.Join(" ", Enum.GetValues(type).Cast<object>().Distinct().Select(v => v.ToString())));
        }
    }
}
