using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>Accepting power from a neighbour's build on TargetField (the cost in VP is its MinScorePrecondition).</summary>
    [Serializable]
    public class EarnNeighboringManaAction : EarnRessourceAction
    {
        public EarnNeighboringManaAction()
        {
            Type = ActionType.EarnNeighboringMana;
        }

        public int TargetField { get; set; }

        public override bool SameData(RENRATROActionBase other)
        {
            return base.SameData(other) && ((EarnNeighboringManaAction)other).TargetField == TargetField;
        }
    }
}
