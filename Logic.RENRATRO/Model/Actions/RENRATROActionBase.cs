using System;
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model.Preconditions;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>
    /// An action as data: what it is (Type, Marker, enumerableNumber), what it costs (PaymentDict), what it needs
    /// (Preconditions) and whether it is used up for this round (Exhausted). Subclasses add their effect
    /// parameters; executing an action is ActionController's job.
    /// </summary>
    [Serializable]
    public class RENRATROActionBase
    {
        public RENRATROActionBase()
        {
            PaymentDict = new Dictionary<RessourceType, int>();
            Preconditions = new List<RENRATROPreconditionBase>();
        }

        public ActionType Type { get; set; }

        /// <summary>Where a special action comes from: round scroll, favour tile or faction.</summary>
        public MarkerType Marker { get; set; }

        /// <summary>Which exchange an action of Game.ExchangeActions is.</summary>
        public EnumerableActions enumerableNumber { get; set; }

        public Dictionary<RessourceType, int> PaymentDict { get; set; }

        public List<RENRATROPreconditionBase> Preconditions { get; set; }

        /// <summary>Used this round (once-per-round actions); reset at round start.</summary>
        public bool Exhausted { get; set; }

        public static RENRATROActionBase CopyAction(RENRATROActionBase action)
        {
            return action?.CopyAction();
        }

        /// <summary>A deep copy of the same concrete type.</summary>
        public virtual RENRATROActionBase CopyAction()
        {
            var copy = (RENRATROActionBase)MemberwiseClone();
            copy.PaymentDict = PaymentDict == null ? null : new Dictionary<RessourceType, int>(PaymentDict);
            copy.Preconditions = Preconditions?.ConvertAll(p => p?.CopyPrecondition());
            return copy;
        }

        /// <summary>True when other is the same kind of action with the same cost and effect (Exhausted and Preconditions not compared).</summary>
        public virtual bool SameData(RENRATROActionBase other)
        {
            return other != null && other.GetType() == GetType() && other.Type == Type && other.Marker == Marker
                && other.enumerableNumber == enumerableNumber && SameDictionary(PaymentDict, other.PaymentDict);
        }

        protected static bool SameDictionary<TKey>(Dictionary<TKey, int> first, Dictionary<TKey, int> second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }
            if (first.Count != second.Count)
            {
                return false;
            }
            foreach (KeyValuePair<TKey, int> pair in first)
            {
                if (!second.TryGetValue(pair.Key, out int value) || value != pair.Value)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
