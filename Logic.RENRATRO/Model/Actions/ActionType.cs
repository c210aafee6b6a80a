using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    [Serializable]
    public enum ActionType
    {
        Pass,
        Terraform,
        TerraformToColor,
        PlaceHouse,
        RiverwalkerPlaceHouse,
        UpgradeBuilding,
        UpgradeBoat,
        UpgradeShovel,
        PlacePriestForCult,
        SpendPriestForCult,
        // The pending action is read as an EarnChosenCultAction; the cult board then asks for the cult to advance on.
        EarnChosenCult,
        Optional,
        PayChosenCult,
        EarnNeighboringMana,
        // Gains RessourceDict: ACT2..ACT4 and the exchanges (an EarnRessourceAction).
        EarnRessource,
        // Places a bridge: ACT1 and the Engineers' action.
        PlaceBridge,
        // Choosing favour tiles (a ChooseMiracleAction).
        ChooseMiracle,
        // The Chaos Magicians' stronghold action: two actions in one turn.
        DoubleAction,
        // Choosing the tile of the town just founded (RequestCompleteChooseInteger: 0..7 = TW1..TW8).
        ChooseCityBonus,
        // The Mermaids' action: a river cell to found a town across.
        MermaidCityConnection,
        // The Shapeshifters' stronghold action: a new home terrain.
        Shapeshift,
        // A Riverwalker's terrain unlocked instead of a priest.
        UnlockTerrain
    }
}
