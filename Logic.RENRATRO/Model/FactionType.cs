using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    [Serializable]
    public enum FactionType
    {
        // Listed in value order, so .NET keeps this order of the names. With over 32 names, Enum.ToString finds a value by
        // binary search: each value's own name stands where that search lands among its names (tests: EnumNameTests).
        WITCHES = Witches,
        // 0..19: MasterActions' ChooseFaction slot holds 20 factions.
        Witches = 0,
        BlueFlagged = Witches,
        Auren,
        AUREN = Auren,
        Eriador = Auren,
        HALFLINGS = Halflings,
        Halflings = 2,
        CULTISTS = Cultists,
        Cultists = 3,
        // Leech offer from a building whose owner gains from accepted power.
        Hutters = Cultists,
        Alchemists,
        ALCHEMISTS = Alchemists,
        ALCHEMIST = Alchemists,
        DARKLINGS = Darklings,
        Darklings = 5,
        // Pays a priest per spade.
        Dwarfs = Darklings,
        Engineers,
        ENGINEERS = Engineers,
        Dwarves,
        DWARVES = Dwarves,
        // Tunnelling / carpet flight: teleport cost and range.
        Mermaid = Dwarves,
        MERMAIDS = Mermaids,
        Mermaids = 8,
        // Exchange screen: the mermaid town-connection button.
        MERMAID = Mermaids,
        // Faction action that connects a town across a river.
        Forester = Mermaids,
        SWARMLINGS = Swarmlings,
        Swarmlings = 9,
        Rascals = Swarmlings,
        CHAOS_MAGICIANS = ChaosMagicians,
        Northmen = ChaosMagicians,
        ChaosMagicians = 10,
        GIANTS = Giants,
        // Every transform costs 2 spades.
        Blackshrouded = Giants,
        Vulcans = Giants,
        Giants = 11,
        FAKIRS = Fakirs,
        Fakirs = 12,
        RedFlagged = Fakirs,
        Nomads,
        NOMADS = Nomads,
        // Free transform of a directly neighbouring field.
        Generic = Nomads,
        // Stronghold actions reached from the castle field.
        Beastwagon = Nomads,
        IceMaidens,
        ICE_MAIDENS = IceMaidens,
        Yetis,
        YETIS = Yetis,
        Acolytes,
        ACOLYTES = Acolytes,
        // Transform paid with 3 or 4 steps on one cult track.
        Metalmen = Acolytes,
        DRAGONLORDS = Dragonlords,
        Dragonlords = 17,
        // Transform paid with power tokens from the three bowls, 1 or 2.
        Crystal = Dragonlords,
        SHAPESHIFTERS = Shapeshifters,
        Djnn = Shapeshifters,
        Shapeshifters = 18,
        RIVERWALKERS = Riverwalkers,
        // Riverwalker placement range / priests and meeples in the colourless colour.
        Geome = Riverwalkers,
        AllPriests4CultsAndGainKeyCanConvertKey = Riverwalkers,
        Riverwalkers = 19,
        Default = None,
        // 20: no faction (CityDataHolder shows (FactionType)20, PrefabHolder's image for None).
        None = 20,
        NotAsignedYet = None,
        // Initial value of the HUD's cached faction, so the first update always redraws.
        Unknown
    }
}
