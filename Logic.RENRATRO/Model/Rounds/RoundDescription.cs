using System;
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model.Actions;

namespace garvoVo.Logic.RENRATRO.Model.Rounds
{
    /// <summary>Where the current turn stands: the pending decision and the turn's extra costs.</summary>
    [Serializable]
    public class RoundDescription
    {
        public RoundDescription()
        {
            AdditionalActionCostAsArray = new int[20];
            BuiltFields = new List<int>();
        }

        public RoundDescription(RoundDescription other)
        {
            ActionToComplete = other.ActionToComplete?.CopyAction();
            CurrentPlayerID = other.CurrentPlayerID;
            WaitingForEndTurn = other.WaitingForEndTurn;
            AlreadyGettingMana = other.AlreadyGettingMana;
            DoubleAction = other.DoubleAction;
            BuiltFields = other.BuiltFields?.ConvertAll(f => f);
            AdditionalActionCostAsArray = (int[])other.AdditionalActionCostAsArray?.Clone();
            AdditionalActionCost = other.AdditionalActionCost == null ? null : new Dictionary<RessourceType, int>(other.AdditionalActionCost);
        }

        /// <summary>The action waiting for a player's choice (field, colour, cult, yes/no); null when none.</summary>
        public RENRATROActionBase ActionToComplete { get; set; }

        /// <summary>The player who has to complete ActionToComplete.</summary>
        public Guid CurrentPlayerID { get; set; }

        /// <summary>The current player has acted and only ends the turn (or converts) now.</summary>
        public bool WaitingForEndTurn { get; set; }

        /// <summary>The current player takes one more action after the current one (Chaos Magicians' double action).</summary>
        public bool DoubleAction { get; set; }

        /// <summary>Fields built on or upgraded in the current action: their neighbours are offered power when its choices are made.</summary>
        public List<int> BuiltFields { get; set; }

        /// <summary>A power gain is still being shown while the next choice is asked.</summary>
        public bool AlreadyGettingMana { get; set; }

        /// <summary>Extra cost of the action being prepared, indexed by (int)RessourceType (20 entries).</summary>
        public int[] AdditionalActionCostAsArray { get; set; }

        /// <summary>Older saves' form of AdditionalActionCostAsArray (read by RefitGame only).</summary>
        public Dictionary<RessourceType, int> AdditionalActionCost { get; set; }
    }
}
