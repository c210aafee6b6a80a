using System;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals
{
    /// <summary>A yes/no answer of the server.</summary>
    [Serializable]
    public class BoolSignal : garvoVoMessageBase
    {
        public bool Value { get; set; }

        public BoolSignal(bool value)
        {
            Value = value;
        }
    }

    /// <summary>Removes a finished game's replay from the account (the player chose not to keep it).</summary>
    [Serializable]
    public class RemoveReplayFromAccountSignal : garvoVoMessageBase
    {
        public string GamePrefix { get; set; }
        public Guid GameId { get; set; }

        public RemoveReplayFromAccountSignal(string gamePrefix, Guid gameId)
        {
            GamePrefix = gamePrefix;
            GameId = gameId;
        }
    }
}
