using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>Transforms a field by spades to a colour the player chooses; FreeAmount spades cost nothing.</summary>
    [Serializable]
    public class TerraformAction : RENRATROActionBase
    {
        public TerraformAction()
        {
            Type = ActionType.Terraform;
        }

        public int FreeAmount { get; set; }

        /// <summary>Spades of a cult reward between rounds (no teleport, no shipping bonus).</summary>
        public bool EndOfRound { get; set; }

        public override bool SameData(RENRATROActionBase other)
        {
            return base.SameData(other) && ((TerraformAction)other).FreeAmount == FreeAmount && ((TerraformAction)other).EndOfRound == EndOfRound;
        }
    }
}
