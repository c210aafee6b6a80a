using System;

namespace garvoVo.Logic.RENRATRO.Model.Preconditions
{
    /// <summary>
    /// A condition an action needs before it can be taken, as data (what it asks for); PreconditionController
    /// evaluates it. A precondition without data of its own (e.g. Conquest) is this class with its Type.
    /// </summary>
    [Serializable]
    public class RENRATROPreconditionBase
    {
        public PreconditionType Type { get; set; }

        /// <summary>A deep copy of the same concrete type.</summary>
        public virtual RENRATROPreconditionBase CopyPrecondition()
        {
            return (RENRATROPreconditionBase)MemberwiseClone();
        }
    }
}
