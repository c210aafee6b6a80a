using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    [Serializable]
    public enum RessourceType
    {
        // Values index Player.Ressources; costs must stay below 20 (AdditionalActionCostAsArray).
        Coin = 0,
        Worker,
        Priest,
        // 3..6: MasterActions computes the cult slot as (int)cult - (int)Fire.
        Fire = 3,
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
        // Paid burn: half of it is shown as burnt, half as power spent (ManaRed).
        ManaBurn,
        // A MinRessources key dropped when a power action is only blocked; meaning unknown.
        BONUSCARD,
        NUM_RESOURCE_TYPES
    }
}
