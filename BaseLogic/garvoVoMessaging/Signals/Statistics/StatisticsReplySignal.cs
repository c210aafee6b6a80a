using System;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals.Statistics
{
    /// <summary>The server's answer to a statistics request: the account's game statistics.</summary>
    [Serializable]
    public class StatisticsReplySignal : garvoVoMessageBase
    {
        public IGameStatistics GameStatistics { get; set; }
    }
}
