using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    [Serializable]
    public enum RessourceType
    {
        // Values index Player.Ressources; costs must stay below 20 (AdditionalActionCostAsArray).
        Coin,
        Worker,
        Priest,
        // 3..6: MasterActions computes the cult slot as (int)cult - 3.
        Fire,
        Water,
        Earth,
        Air,
        // Power bowls I, II, III; an income of ManaBlack means gaining power, a payment of ManaRed spending it.
        ManaBlack,
        ManaBlue,
        ManaRed,
        PriestKey,
        // 11..15: buildings on the map (Ressources[11] == 1 is a faction's first dwelling in the setup).
        HouseCounter,
        TradeHouseCounter,
        TempleCounter,
        CastleCounter,
        SanctuaryCounter,
        BuiltBridges,
        Shovel,
        // 18: the priest limit (the faction preview sets Ressources[18] = 1 for Riverwalkers).
        PriestsOwned,
        ManaBurn,
        // A MinRessources key dropped when a power action is only blocked; meaning unknown.
        BONUSCARD,
        NUM_RESOURCE_TYPES,

        Gold = Coin,
        GOLD = Coin,
        WORKER = Worker,
        // CultsManager.EnableAnimation(Workers): any non-cult value, no track animates.
        Workers = Worker,
        // Cost of a teleported dwelling: 1 Skullcoin + 2 Gold.
        Skullcoin = Worker,
        PRIEST = Priest,
        ActionPriests = Priest,
        CultFire = Fire,
        CultWater = Water,
        CultEarth = Earth,
        CultAir = Air,
        // A single cult-track gain, shown on the cult board.
        FirbolgCultPosition = Fire,
        HalflingsCultPosition = Water,
        DarklingsCultPosition = Earth,
        AcolyteCultPosition = Air,
        // The Acolytes' payment: any one cult track.
        Cog1 = Fire,
        Cog2 = Water,
        Cog3 = Earth,
        Cog4 = Air,
        MANA1 = ManaBlack,
        // Power income of the income previews.
        Magic = ManaBlack,
        Level1Magic = ManaBlack,
        // The Dragonlords' payment: tokens of the three bowls.
        Chest1 = ManaBlack,
        Chest2 = ManaBlue,
        Chest3 = ManaRed,
        MANA2 = ManaBlue,
        MANA3 = ManaRed,
        Magic3 = ManaRed,
        Level3Magic = ManaRed,
        // Power cost of a power action, lowered by PowerActionDiscount.
        GrayCube = ManaRed,
        COIN = ManaRed,
        // The two power keys of payments and earnings, drawn with the mana vignette.
        TokenStrongPower1 = ManaBlack,
        TokenStrongPower2 = ManaRed,
        // Paid burn: half of it is shown as burnt, half as power spent (WildMana).
        LifeEssence = ManaBurn,
        WildMana = ManaRed,
        Key = PriestKey,
        CurrentHouseLevel = HouseCounter,
        Houselevel = HouseCounter,
        House = HouseCounter,
        // A dwelling can be built while fewer than 8 are on the map.
        City = HouseCounter,
        CurrentTradehouseLevel = TradeHouseCounter,
        TraderHouseLevel = TradeHouseCounter,
        TradeHouse = TradeHouseCounter,
        CurrentTempelLevel = TempleCounter,
        TempleLevel = TempleCounter,
        Temple = TempleCounter,
        CurrentCastleLevel = CastleCounter,
        CastleLevel = CastleCounter,
        Castle = CastleCounter,
        CurrentSanctuaryLevel = SanctuaryCounter,
        SanctuaryLevel = SanctuaryCounter,
        Sanctuary = SanctuaryCounter,
        Bridge = BuiltBridges
    }
}
