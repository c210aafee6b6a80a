using System;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals
{
    /// <summary>A message to the server about one game: the base of a game's move signals.</summary>
    [Serializable]
    public class GameSignal : garvoVoMessageBase
    {
        public Guid GameId { get; set; }
    }
}
