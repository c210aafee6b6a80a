using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    [Serializable]
    public enum BuildingType
    {
        // Upgrade targets are 1..4 (MasterActions: UpgradeBuildingAction + (int)ToBuilding - 1, 4 slots).
        House,
        TradeHouse,
        Temple,
        Castle,
        Sanctuary,
        NotAsigned
    }
}
