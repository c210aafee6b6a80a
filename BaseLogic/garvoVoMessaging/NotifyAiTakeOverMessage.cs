using System;

namespace garvoVo.Logic.Base.garvoVoMessaging
{
    /// <summary>The server's note in a game's turn steps that an AI plays a player's seat from here on.</summary>
    [Serializable]
    public class NotifyAiTakeOverMessage : garvoVoMessageBase
    {
        public Guid GameId { get; set; }
        public string GamePrefix { get; set; }
        public Guid PlayerId { get; set; }
    }
}
