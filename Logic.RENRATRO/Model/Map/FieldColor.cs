using System;

namespace garvoVo.Logic.RENRATRO.Model.Map
{
    [Serializable]
    public enum FieldColor
    {
        // Listed in value order, so .NET keeps this order of the names. With over 32 names, Enum.ToString finds a value by
        // binary search: each value's own name stands where that search lands among its names (tests: EnumNameTests).
        // BROWN ... LAVA: PlayersManager's colours reserved by the faction pairs (Cultists/Halflings ... Engineers/Dwarves).
        BROWN = Fields,
        // The seven base terrains, 0..6 in colour-wheel order (MasterActions uses them as policy slots 0..6).
        Fields = 0,
        // CBrown ... CYellow: Riverwalkers' terrain unlocks; same terrain as SpecialAbility.CanExtract<colour>.
        CBrown = Fields,
        Swamp,
        RED = Swamp,
        CPurple = Swamp,
        GREEN = Lake,
        CBlue = Lake,
        Lake = 2,
        Forest,
        WHITE = Forest,
        CGreen = Forest,
        Mountain,
        GREY = Mountain,
        COrange = Mountain,
        BLUE = Wasteland,
        CRed = Wasteland,
        Wasteland = 5,
        Desert = 6,
        BLACK = Desert,
        CYellow = Desert,
        // Home "colour" of Shapeshifters and Riverwalkers.
        Colorless,
        RIVER = Colorless,
        // InteractionChooseNewHomeColor skips opponents at home on C8 or CNONE (no base terrain).
        C8 = Colorless,
        ColorlessHex = Colorless,
        ICE = Ice,
        // 8: MasterActions maps Ice to TerraColor + 7 itself, as TerraColor + 8 would hit AdvanceCult.
        Ice = 8,
        IceHex = Ice,
        Volcano,
        LAVA = Volcano,
        VolcanoHex = Volcano,
        River,
        // Nomads' free neighbour transform leaves this one out: river cells are neighbours too.
        Red = River,
        None,
        CNONE = None,
        // Tutorial terraform target: the tutorial's Witches build on it (Mountain (6,4) turned into it, Forest (6,2) kept).
        DarkBlue = Forest,
        NoField = None
    }
}
