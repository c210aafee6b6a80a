using System;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>Transforms a field to TargetColor; ShovelCost spades, FreeShovels of them free.</summary>
    [Serializable]
    public class TerraformToColorAction : RENRATROActionBase
    {
        public TerraformToColorAction()
        {
            Type = ActionType.TerraformToColor;
        }

        public FieldColor TargetColor { get; set; }

        public int ShovelCost { get; set; }

        public int FreeShovels { get; set; }

        public bool EndOfRound { get; set; }

        public override bool SameData(RENRATROActionBase other)
        {
            var action = other as TerraformToColorAction;
            return base.SameData(other) && action.TargetColor == TargetColor && action.ShovelCost == ShovelCost && action.FreeShovels == FreeShovels && action.EndOfRound == EndOfRound;
        }
    }
}
