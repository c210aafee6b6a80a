using System;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals
{
    /// <summary>A message to the server that names one game or account.</summary>
    [Serializable]
    public class GuidSignal : garvoVoMessageBase
    {
        public Guid Id { get; set; }

        public GuidSignal(Guid id)
        {
            Id = id;
        }
    }
}
