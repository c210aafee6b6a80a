using System;

namespace garvoVo.Logic.RENRATRO.Model.Preconditions
{
    /// <summary>The player must have at least Amount victory points (e.g. to pay for accepted power).</summary>
    [Serializable]
    public class MinScorePrecondition : RENRATROPreconditionBase
    {
        public MinScorePrecondition()
        {
            Type = PreconditionType.MinScore;
        }

        public int Amount { get; set; }
    }
}
