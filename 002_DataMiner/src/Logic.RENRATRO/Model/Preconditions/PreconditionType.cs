using System;

namespace garvoVo.Logic.RENRATRO.Model.Preconditions
{
    [Serializable]
    public enum PreconditionType
    {
        Conquest,
        ConquestOrTradehouse
    }
}
