namespace garvoVo.Logic.RENRATRO.AI
{
    /// <summary>The search AI; GameState names the decision it is asked for (the interaction being answered).</summary>
    public class RENRATROAlphaAI
    {
        public enum GameState
        {
            ChooseFaction,
            ChooseVulcanColor,
            ChooseNewHomeColor,
            ChooseNewPlacementSpecialAbility,
            PlaceHouseFreely,
            RiverwalkerPlaceHouse,
            ExchangeScroll,
            PlayerTurn,
            ChooseTerraformField,
            ChooseTerraformColor,
            ChoseBuildingToUpgrade,
            ChoseMiracle,
            ChoseCityBonus,
            Optional,
            PlacePriestForCult,
            SpendPriestForCult,
            EarnChosenCult,
            PayChosenCult,
            PlaceBridge,
            Teleport,
            MermaidCityConnection
        }
    }
}
