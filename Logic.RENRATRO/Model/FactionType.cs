using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    [Serializable]
    public enum FactionType
    {
        // 0..19: MasterActions' ChooseFaction slot holds 20 factions.
        Witches = 0,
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
        // 20: no faction (CityDataHolder shows an empty slot with PrefabHolder's image for None).
        None = 20,
        // Initial value of the HUD's cached faction, so the first update always redraws.
        Unknown
    }
}
