using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    [Serializable]
    public enum FactionType
    {
        // 0..19: MasterActions' ChooseFaction slot holds 20 factions.
        Witches,
        Auren,
        Halflings,
        Cultists,
        Alchemists,
        Darklings,
        Engineers,
        Dwarves,
        Mermaids,
        Swarmlings,
        ChaosMagicians,
        Giants,
        Fakirs,
        Nomads,
        IceMaidens,
        Yetis,
        Acolytes,
        Dragonlords,
        Shapeshifters,
        Riverwalkers,
        // 20: no faction (CityDataHolder shows (FactionType)20, PrefabHolder's image for None).
        None,
        // Initial value of the HUD's cached faction, so the first update always redraws.
        Unknown,

        WITCHES = Witches,
        AUREN = Auren,
        HALFLINGS = Halflings,
        CULTISTS = Cultists,
        ALCHEMISTS = Alchemists,
        DARKLINGS = Darklings,
        ENGINEERS = Engineers,
        DWARVES = Dwarves,
        MERMAIDS = Mermaids,
        SWARMLINGS = Swarmlings,
        CHAOS_MAGICIANS = ChaosMagicians,
        GIANTS = Giants,
        FAKIRS = Fakirs,
        NOMADS = Nomads,
        ICE_MAIDENS = IceMaidens,
        YETIS = Yetis,
        ACOLYTES = Acolytes,
        DRAGONLORDS = Dragonlords,
        SHAPESHIFTERS = Shapeshifters,
        RIVERWALKERS = Riverwalkers,
        ALCHEMIST = Alchemists,
        // Exchange screen: the mermaid town-connection button.
        MERMAID = Mermaids,
        // Faction action that connects a town across a river.
        Forester = Mermaids,
        // Pays a priest per spade.
        Dwarfs = Darklings,
        // Every transform costs 2 spades.
        Blackshrouded = Giants,
        Vulcans = Giants,
        // Transform paid with power tokens from the three bowls, 1 or 2.
        Crystal = Dragonlords,
        // Transform paid with 3 or 4 steps on one cult track.
        Metalmen = Acolytes,
        // Riverwalker placement range / priests and meeples in the colourless colour.
        Geome = Riverwalkers,
        AllPriests4CultsAndGainKeyCanConvertKey = Riverwalkers,
        Djnn = Shapeshifters,
        // Tunnelling / carpet flight: teleport cost and range.
        Mermaid = Dwarves,
        RedFlagged = Fakirs,
        // Free transform of a directly neighbouring field.
        Generic = Nomads,
        // Stronghold actions reached from the castle field.
        Beastwagon = Nomads,
        BlueFlagged = Witches,
        Rascals = Swarmlings,
        Northmen = ChaosMagicians,
        Eriador = Auren,
        // Leech offer from a building whose owner gains from accepted power.
        Hutters = Cultists,
        Default = None,
        NotAsignedYet = None
    }
}
