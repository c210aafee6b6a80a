using System;

namespace garvoVo.Logic.RENRATRO.Model.Preconditions
{
    /// <summary>The player can pay Amount spades, or a dwelling.</summary>
    [Serializable]
    public class CanAffordShovelOrHousePrecondition : RENRATROPreconditionBase
    {
        public CanAffordShovelOrHousePrecondition()
        {
            Type = PreconditionType.CanAffordShovelOrHouse;
        }

        public int Amount { get; set; }
    }
}
