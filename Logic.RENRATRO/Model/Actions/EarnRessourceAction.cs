using System;
using System.Collections.Generic;

namespace garvoVo.Logic.RENRATRO.Model.Actions
{
    /// <summary>Gains the amounts of RessourceDict (income, power actions, exchanges, rewards).</summary>
    [Serializable]
    public class EarnRessourceAction : RENRATROActionBase
    {
        public EarnRessourceAction()
        {
            RessourceDict = new Dictionary<RessourceType, int>();
        }

        public Dictionary<RessourceType, int> RessourceDict { get; set; }

        public override RENRATROActionBase CopyAction()
        {
            var copy = (EarnRessourceAction)base.CopyAction();
            copy.RessourceDict = RessourceDict == null ? null : new Dictionary<RessourceType, int>(RessourceDict);
            return copy;
        }

        public override bool SameData(RENRATROActionBase other)
        {
            return base.SameData(other) && SameDictionary(RessourceDict, ((EarnRessourceAction)other).RessourceDict);
        }
    }
}
