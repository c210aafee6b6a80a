using System;
using System.Collections.Generic;

namespace garvoVo.BaseLogic.Profile
{
    /// <summary>A chat line: who wrote what in which thread (a game's thread id is the game id).</summary>
    [Serializable]
    public class ChatThreadMessage
    {
        public Guid Sender { get; set; }
        public string ChatThreadId { get; set; }
        public string Message { get; set; }
        public DateTime TimeUTC { get; set; }

        /// <summary>Set when the line is a notification the server keeps for the account (e.g. a game invitation).</summary>
        public garvoVo.BaseLogic.garvoVoMessaging.garvoVoNotification Notification { get; set; }
    }

    /// <summary>A chat thread's lines, oldest first.</summary>
    [Serializable]
    public class ChatThread
    {
        public string Id { get; set; }
        public List<ChatThreadMessage> ChatMessages { get; set; } = new List<ChatThreadMessage>();
    }
}
