using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    [Serializable]
    public enum SpecialAbility
    {
        // Riverwalkers' unlocked terrains, in FieldColor order (Brown: Fields ... Yellow: Desert).
        CanExtractBrown,
        CanExtractPurple,
        CanExtractBlue,
        CanExtractGreen,
        CanExtractOrange,
        CanExtractRed,
        CanExtractYellow,
        // Power actions cost one power less.
        PowerActionDiscount,
        // Power actions can be taken even when already used.
        IgnoreExhausted
    }
}
