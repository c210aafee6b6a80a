using System;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>A yes/no question (LocaString, with LocaValue) whether to take Action.</summary>
    [Serializable]
    public class OptionalAction : RENRATROActionBase
    {
        public OptionalAction()
        {
            Type = ActionType.Optional;
        }

        public string LocaString { get; set; }

        /// <summary>The number shown in the question (for "Optional_EarnNeighboringMana" the field built on).</summary>
        public int LocaValue { get; set; }

        public RENRATROActionBase Action { get; set; }

        public override RENRATROActionBase CopyAction()
        {
            var copy = (OptionalAction)base.CopyAction();
            copy.Action = Action?.CopyAction();
            return copy;
        }

        public override bool SameData(RENRATROActionBase other)
        {
            var action = other as OptionalAction;
            return base.SameData(other) && action.LocaString == LocaString && action.LocaValue == LocaValue
                && (Action == null ? action.Action == null : Action.SameData(action.Action));
        }
    }
}
