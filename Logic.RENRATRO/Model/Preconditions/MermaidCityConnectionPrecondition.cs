using System;

namespace garvoVo.Logic.RENRATRO.Model.Preconditions
{
    /// <summary>A town can be founded across one river cell (Mermaids).</summary>
    [Serializable]
    public class MermaidCityConnectionPrecondition : RENRATROPreconditionBase
    {
        public MermaidCityConnectionPrecondition()
        {
            Type = PreconditionType.MermaidCityConnection;
        }
    }
}
