using System;

namespace garvoVo.Logic.RENRATRO.Model.Map
{
    [Serializable]
    public enum FieldColor
    {
        // The seven base terrains, 0..6 in colour-wheel order (MasterActions uses them as policy slots 0..6).
        Fields,
        Swamp,
        Lake,
        Forest,
        Mountain,
        Wasteland,
        Desert,
        // Home "colour" of Shapeshifters and Riverwalkers.
        Colorless,
        // 8: MasterActions maps Ice to TerraColor + 7 itself, as TerraColor + 8 would hit AdvanceCult.
        Ice,
        Volcano,
        River,
        None,

        // PlayersManager: colours reserved by the faction pairs (Cultists/Halflings ... Engineers/Dwarves).
        BROWN = Fields,
        RED = Swamp,
        GREEN = Lake,
        WHITE = Forest,
        GREY = Mountain,
        BLUE = Wasteland,
        BLACK = Desert,
        RIVER = Colorless,
        ICE = Ice,
        LAVA = Volcano,
        // Riverwalkers' terrain unlocks; same terrain as SpecialAbility.CanExtract<colour>.
        CBrown = Fields,
        CPurple = Swamp,
        CBlue = Lake,
        CGreen = Forest,
        COrange = Mountain,
        CRed = Wasteland,
        CYellow = Desert,
        // InteractionChooseNewHomeColor skips opponents at home on C8 or CNONE (no base terrain).
        C8 = Colorless,
        CNONE = None,
        // Tutorial terraform target (Mountain (6,4) and Forest (6,2) both turned into it).
        DarkBlue = Lake,
        // Nomads' free neighbour transform leaves this one out: river cells are neighbours too.
        Red = River,
        IceHex = Ice,
        VolcanoHex = Volcano,
        ColorlessHex = Colorless,
        NoField = None
    }
}
