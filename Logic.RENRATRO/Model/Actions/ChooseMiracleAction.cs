using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>Choosing Amount favour tiles, one after the other (a temple or sanctuary built, the Auren's stronghold).</summary>
    [Serializable]
    public class ChooseMiracleAction : RENRATROActionBase
    {
        public ChooseMiracleAction()
        {
            Type = ActionType.ChooseMiracle;
        }

        public int Amount { get; set; }

        public override bool SameData(RENRATROActionBase other)
        {
            return base.SameData(other) && ((ChooseMiracleAction)other).Amount == Amount;
        }
    }
}
