using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    [Serializable]
    public enum IncomeSource
    {
        // Listed in value order, so .NET keeps this order of the names. With over 32 names, Enum.ToString finds a value by
        // binary search: each value's own name stands where that search lands among its names (tests: EnumNameTests).
        // Set after the bank closes: no source shown.
        NoSource = None,
        Main = None,
        // 0: default(IncomeSource) is "no source shown".
        None = 0,
        // Labels of the merged building income in the income previews.
        Turn = Round,
        All = Round,
        BeginMove = Round,
        Round = 1,
        Terraform,
        HouseLevel,
        TradeHouseLevel,
        // UpgradeSawmill ... UpgradeIceBank: paired with BuildingType.TradeHouse/Temple/Castle/Sanctuary.
        UpgradeSawmill = TradeHouseLevel,
        TempleLevel,
        UpgradeSmeltery = TempleLevel,
        CastleLevel,
        UpgradeTribe = CastleLevel,
        UpgradeIceBank = SanctuaryLevel,
        SanctuaryLevel = 7,
        UpgradeShovel = ShovelLevel,
        ShovelLevel = 8,
        UpgradeShip = BoatLevel,
        BoatLevel = 9,
        WorkerPriest,
        GroundGain,
        // PlayerInfo.ShowSource shows exchange (source - 12).
        Exchange_1 = 12,
        Exchange_2,
        Exchange_3,
        Exchange_4,
        Exchange_5,
        Exchange_6,
        Exchange_7,
        Exchange_8,
        // PlayerInfo.ShowSource shows favour tile (source - 20).
        Feat_1 = 20,
        Feat_2,
        Feat_3,
        Feat_4,
        Feat_5,
        Feat_6,
        Feat_7,
        Feat_8,
        Feat_9,
        Feat_10,
        Feat_11,
        Feat_12,
        Miracle_Coins_1,
        Miracle_Coins_2,
        Miracle_Coins_3,
        Miracle_Coins_4,
        Miracle_Coins_5,
        Miracle_Coins_6,
        RoundScroll,
        Pass,
        // Power action i (0..5) is PowerAction + 1 + i; PlayerInfo.ShowSource shows power action (source - 52).
        PowerAction = 51,
        // RoundPower_Fire ... RoundPower_Air: shown as power actions 0..3.
        RoundPower_Fire = PowerAction1,
        PowerAction1 = 52,
        RoundPower_Water = PowerAction1 + 1,
        RoundPower_Earth = PowerAction1 + 2,
        RoundPower_Air = PowerAction1 + 3
    }
}
