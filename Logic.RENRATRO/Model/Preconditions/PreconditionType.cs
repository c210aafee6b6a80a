using System;

namespace garvoVo.Logic.RENRATRO.Model.Preconditions
{
    [Serializable]
    public enum PreconditionType
    {
        Conquest,
        ConquestOrTradehouse,
        // The types of the precondition classes.
        MinRessources,
        MinScore,
        CanAffordShovelOrHouse,
        MermaidCityConnection
    }
}
