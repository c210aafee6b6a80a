using System;
using garvoVo.BaseLogic.Profile;

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat
{
    /// <summary>A chat line written in a game.</summary>
    [Serializable]
    public class ChatInGameSignal : GameSignal
    {
        public ChatThreadMessage ChatThreadMessage { get; set; }
    }

    /// <summary>The server's answer with a chat thread.</summary>
    [Serializable]
    public class ChatThreadSignal : garvoVo.Logic.Base.garvoVoMessaging.garvoVoMessageBase
    {
        public ChatThread ChatThread { get; set; }
    }
}
