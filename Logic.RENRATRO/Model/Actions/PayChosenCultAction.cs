using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>Goes back Amount steps on a cult track the player chooses (the Acolytes' payment).</summary>
    [Serializable]
    public class PayChosenCultAction : RENRATROActionBase
    {
        public PayChosenCultAction()
        {
            Type = ActionType.PayChosenCult;
        }

        public int Amount { get; set; }

        /// <summary>The field the payment turns into Volcano.</summary>
        public int TargetField { get; set; }

        public override bool SameData(RENRATROActionBase other)
        {
            return base.SameData(other) && ((PayChosenCultAction)other).Amount == Amount;
        }
    }
}
