using System;

namespace garvoVo.Logic.RENRATRO.Model.Map
{
    [Serializable]
    public enum FieldColor
    {
        // The seven base terrains, 0..6 in colour-wheel order (MasterActions uses them as policy slots 0..6).
        Fields = 0,
        Swamp,
        Lake,
        Forest,
        Mountain,
        Wasteland,
        Desert,
        // Home "colour" of Shapeshifters and Riverwalkers.
        Colorless,
        // 8: MasterActions maps Ice to TerraColor + 7 itself, as TerraColor + 8 would hit AdvanceCult.
        Ice = 8,
        Volcano,
        River,
        None
    }
}
