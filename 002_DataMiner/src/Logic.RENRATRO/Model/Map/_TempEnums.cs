// TEMPORARY: only the members the map code needs, until the real enums are written. Delete when they exist.
namespace garvoVo.Logic.RENRATRO.Model.Map
{
    public enum FieldColor
    {
        Fields, Swamp, Lake, Forest, Mountain, Wasteland, Desert, River
    }
}

namespace garvoVo.Logic.RENRATRO.Model
{
    public enum BuildingType
    {
        NotAsigned
    }

    public enum FactionType
    {
        Witches, Auren, Halflings, Cultists, Alchemists, Darklings, Engineers, Dwarves, Mermaids, Swarmlings,
        ChaosMagicians, Giants, Fakirs, Nomads, IceMaidens, Yetis, Acolytes, Dragonlords, Shapeshifters, Riverwalkers
    }
}
