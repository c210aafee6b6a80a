using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    [Serializable]
    public enum IncomeSource
    {
        // 0: default(IncomeSource) is "no source shown".
        None = 0,
        Round,
        Terraform,
        HouseLevel,
        TradeHouseLevel,
        TempleLevel,
        CastleLevel,
        SanctuaryLevel,
        ShovelLevel,
        BoatLevel,
        WorkerPriest,
        GroundGain,
        // PlayerInfo.ShowSource shows exchange (source - Exchange_1).
        Exchange_1 = 12,
        Exchange_2,
        Exchange_3,
        Exchange_4,
        Exchange_5,
        Exchange_6,
        Exchange_7,
        Exchange_8,
        // PlayerInfo.ShowSource shows favour tile (source - Feat_1).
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
        // Power action i (0..5) is PowerAction + 1 + i; PlayerInfo.ShowSource shows power action (source - PowerAction1).
        PowerAction = 51,
        // PowerAction1 ... RoundPower_Air: also a round's reward per cult (Fire ... Air), shown as power actions 0..3.
        PowerAction1 = 52,
        RoundPower_Water = PowerAction1 + 1,
        RoundPower_Earth = PowerAction1 + 2,
        RoundPower_Air = PowerAction1 + 3
    }
}
