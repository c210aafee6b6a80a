using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    [Serializable]
    public enum MarkerType
    {
        ScrollAction,
        MiracleAction,
        // The faction's own action (button with the faction's feat sprite), e.g. the Mermaids' town connection and the
        // stronghold actions.
        FactionAction
    }
}
