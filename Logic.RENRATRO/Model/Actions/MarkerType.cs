using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    [Serializable]
    public enum MarkerType
    {
        ScrollAction,
        MiracleAction,
        FactionAction,

        Scroll = ScrollAction,
        Miracle = MiracleAction,
        // The faction's own action (button with the faction's feat sprite).
        Feat = FactionAction,
        // Mermaids' town connection and the stronghold actions.
        DiamondD = FactionAction,
        TELEPORT = FactionAction
    }
}
