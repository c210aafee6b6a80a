using System;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>Transforms a field by spades to a colour the player chooses; FreeAmount spades cost nothing.</summary>
    [Serializable]
    public class TerraformAction : RENRATROActionBase
    {
        public TerraformAction()
        {
            Type = ActionType.Terraform;
            TargetField = -1;
            TargetColor = FieldColor.None;
        }

        public int FreeAmount { get; set; }

        /// <summary>
        /// Only the free spades, no dwelling, no teleport (as the client reads it): a cult reward between rounds, or the
        /// spades left of an action after its dwelling or tunnelling / carpet flight.
        /// </summary>
        public bool EndOfRound { get; set; }

        /// <summary>The field chosen while its colour is asked (InteractionChooseTerraformColor); -1 before.</summary>
        public int TargetField { get; set; }

        /// <summary>
        /// A field reachable only by tunnelling / carpet flight was chosen: InteractionTeleport is asked, answered with
        /// such a field (RequestCompleteChooseInteger); its colour is asked next, unless TargetColor was sent before.
        /// </summary>
        public bool Teleport { get; set; }

        /// <summary>The colour sent with the field out of plain reach (a person's terraform screen); None before.</summary>
        public FieldColor TargetColor { get; set; }

        public override bool SameData(RENRATROActionBase other)
        {
            return base.SameData(other) && ((TerraformAction)other).FreeAmount == FreeAmount && ((TerraformAction)other).EndOfRound == EndOfRound;
        }
    }
}
