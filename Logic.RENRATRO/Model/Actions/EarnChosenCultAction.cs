using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>Advances Amount steps on a cult track the player chooses.</summary>
    [Serializable]
    public class EarnChosenCultAction : RENRATROActionBase
    {
        public EarnChosenCultAction()
        {
            Type = ActionType.EarnChosenCult;
        }

        public int Amount { get; set; }

        public override bool SameData(RENRATROActionBase other)
        {
            return base.SameData(other) && ((EarnChosenCultAction)other).Amount == Amount;
        }
    }
}
