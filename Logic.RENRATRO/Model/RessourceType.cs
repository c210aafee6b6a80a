using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    [Serializable]
    public enum RessourceType
    {
        // Listed in value order, so .NET keeps this order of the names. With over 32 names, Enum.ToString finds a value by
        // binary search: each value's own name stands where that search lands among its names (tests: EnumNameTests).
        Gold = Coin,
        // Values index Player.Ressources; costs must stay below 20 (AdditionalActionCostAsArray).
        Coin = 0,
        GOLD = Coin,
        Worker,
        WORKER = Worker,
        // CultsManager.EnableAnimation(Workers): any non-cult value, no track animates.
        Workers = Worker,
        // Cost of a teleported dwelling: 1 Skullcoin + 2 Gold.
        Skullcoin = Worker,
        PRIEST = Priest,
        Priest = 2,
        ActionPriests = Priest,
        CultFire = Fire,
        // FirbolgCultPosition ... AcolyteCultPosition: a single cult-track gain, shown on the cult board.
        FirbolgCultPosition = Fire,
        // Cog1..Cog4: the Acolytes' payment: any one cult track.
        Cog1 = Fire,
        // 3..6: MasterActions computes the cult slot as (int)cult - 3.
        Fire = 3,
        CultWater = Water,
        Water = 4,
        HalflingsCultPosition = Water,
        Cog2 = Water,
        Earth,
        CultEarth = Earth,
        DarklingsCultPosition = Earth,
        Cog3 = Earth,
        Air,
        CultAir = Air,
        AcolyteCultPosition = Air,
        Cog4 = Air,
        MANA1 = ManaBlack,
        // Power bowls I, II, III; an income of ManaBlack means gaining power, a payment of ManaRed spending it.
        ManaBlack = 7,
        // Power income of the income previews.
        Magic = ManaBlack,
        Level1Magic = ManaBlack,
        // Chest1..Chest3: the Dragonlords' payment: tokens of the three bowls.
        Chest1 = ManaBlack,
        // TokenStrongPower1/2: the two power keys of payments and earnings, drawn with the mana vignette.
        TokenStrongPower1 = ManaBlack,
        ManaBlue,
        Chest2 = ManaBlue,
        MANA2 = ManaBlue,
        Chest3 = ManaRed,
        MANA3 = ManaRed,
        ManaRed = 9,
        Magic3 = ManaRed,
        Level3Magic = ManaRed,
        // Power cost of a power action, lowered by PowerActionDiscount.
        GrayCube = ManaRed,
        COIN = ManaRed,
        TokenStrongPower2 = ManaRed,
        WildMana = ManaRed,
        PriestKey,
        Key = PriestKey,
        // 11..15: buildings on the map (Ressources[11] == 1 is a faction's first dwelling in the setup).
        HouseCounter,
        CurrentHouseLevel = HouseCounter,
        Houselevel = HouseCounter,
        House = HouseCounter,
        // A dwelling can be built while fewer than 8 are on the map.
        City = HouseCounter,
        TradeHouseCounter,
        CurrentTradehouseLevel = TradeHouseCounter,
        TraderHouseLevel = TradeHouseCounter,
        TradeHouse = TradeHouseCounter,
        CurrentTempelLevel = TempleCounter,
        TempleCounter = 13,
        TempleLevel = TempleCounter,
        Temple = TempleCounter,
        CurrentCastleLevel = CastleCounter,
        CastleCounter = 14,
        CastleLevel = CastleCounter,
        Castle = CastleCounter,
        CurrentSanctuaryLevel = SanctuaryCounter,
        SanctuaryLevel = SanctuaryCounter,
        SanctuaryCounter = 15,
        Sanctuary = SanctuaryCounter,
        BuiltBridges,
        Bridge = BuiltBridges,
        Shovel,
        // 18: the priest limit (the faction preview sets Ressources[18] = 1 for Riverwalkers).
        PriestsOwned,
        // Paid burn: half of it is shown as burnt, half as power spent (WildMana).
        LifeEssence = ManaBurn,
        ManaBurn = 19,
        // A MinRessources key dropped when a power action is only blocked; meaning unknown.
        BONUSCARD,
        NUM_RESOURCE_TYPES
    }
}
