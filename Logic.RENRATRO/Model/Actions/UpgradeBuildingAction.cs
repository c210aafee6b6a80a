using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>Upgrades a building to ToBuilding; NoNeighborCoinCost coins more when no opponent is adjacent.</summary>
    [Serializable]
    public class UpgradeBuildingAction : RENRATROActionBase
    {
        public UpgradeBuildingAction()
        {
            Type = ActionType.UpgradeBuilding;
        }

        public BuildingType ToBuilding { get; set; }

        public int NoNeighborCoinCost { get; set; }

        public override bool SameData(RENRATROActionBase other)
        {
            return base.SameData(other) && ((UpgradeBuildingAction)other).ToBuilding == ToBuilding && ((UpgradeBuildingAction)other).NoNeighborCoinCost == NoNeighborCoinCost;
        }
    }
}
