using System;
using System.Collections.Generic;

namespace garvoVo.Logic.RENRATRO.Model.Preconditions
{
    /// <summary>The player must own at least these amounts.</summary>
    [Serializable]
    public class MinRessourcesPrecondition : RENRATROPreconditionBase
    {
        public MinRessourcesPrecondition()
        {
            Type = PreconditionType.MinRessources;
            MinRessources = new Dictionary<RessourceType, int>();
        }

        public Dictionary<RessourceType, int> MinRessources { get; set; }

        public override RENRATROPreconditionBase CopyPrecondition()
        {
            var copy = (MinRessourcesPrecondition)base.CopyPrecondition();
            copy.MinRessources = MinRessources == null ? null : new Dictionary<RessourceType, int>(MinRessources);
            return copy;
        }
    }
}
