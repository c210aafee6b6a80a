using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.TurnSteps;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.BaseLogic.garvoVoMessaging
{
    /// <summary>A notification the server keeps for an account until it is removed; MessageType is its type's full name.</summary>
    [Serializable]
    public abstract class garvoVoNotification : garvoVoMessageBase
    {
        public Guid MessageID { get; set; }

        public string MessageType
        {
            get { return GetType().FullName; }
        }
    }

    /// <summary>An invitation to a custom game another account created.</summary>
    [Serializable]
    public class NotifyCustomTwoPlayerGameCreated : garvoVoNotification
    {
        public string CreatorName { get; set; }
        public string GamePrefix { get; set; }
        public Guid GameId { get; set; }
        public Guid CreatorID { get; set; }
    }
}

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals
{
    /// <summary>A message to the server naming one string (e.g. the game prefix).</summary>
    [Serializable]
    public class StringSignal : garvoVoMessageBase
    {
        public string Value { get; set; }

        public StringSignal(string value)
        {
            Value = value;
        }
    }

    /// <summary>A request to the server that needs nothing but the signed-in account.</summary>
    [Serializable]
    public class EmptySignal : garvoVoMessageBase
    {
    }
}

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat
{
    /// <summary>Removes a kept notification of the signed-in account.</summary>
    [Serializable]
    public class RemovePersistedNotificationSignal : garvoVoMessageBase
    {
        public Guid MessageId { get; set; }
        public Guid CreatorId { get; set; }

        public RemovePersistedNotificationSignal(Guid messageId, Guid creatorId)
        {
            MessageId = messageId;
            CreatorId = creatorId;
        }
    }
}

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals.Matchmaking
{
    /// <summary>An invited account's answer to a custom game.</summary>
    [Serializable]
    public class CustomGameReplySignal : garvoVoMessageBase
    {
        public bool Accept { get; set; }
        public Guid GameId { get; set; }

        public CustomGameReplySignal(bool accept, Guid gameId)
        {
            Accept = accept;
            GameId = gameId;
        }
    }

    /// <summary>A new online game (or a wish for one, in matchmaking): its creation data and its AI seats (ids of SortedPlayerNamePairs).</summary>
    [Serializable]
    public class CreateCustomGameSignal : garvoVoMessageBase
    {
        public IAdditionalGameData AdditionalGameData { get; set; }
        public List<Guid> AiPlayers { get; set; } = new List<Guid>();

        /// <summary>Matchmaking: the options two waiting accounts must share to be seated together.</summary>
        public string Settings { get; set; }
    }

    /// <summary>The moves of one turn of an online game, sent when the turn ends.</summary>
    [Serializable]
    public class TurnStepSignal : GameSignal
    {
        public TurnStep TurnStep { get; set; }
        public bool GameEnded { get; set; }
        public long NextTurnDueTime { get; set; }

        /// <summary>The seat to move next, whose turn is due then.</summary>
        public Guid NextPlayer { get; set; }

        /// <summary>With the last step: each seat's rank (1 = first), for the server's statistics.</summary>
        public Dictionary<Guid, int> Ranks { get; set; }
    }
}

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals.Games
{
    /// <summary>A game as the server sends it.</summary>
    [Serializable]
    public class GameReplySignal<TGame> : garvoVoMessageBase
    {
        public TGame Game { get; set; }
    }

    /// <summary>The signed-in account's online games as creation data and turn steps, for the client to rebuild.</summary>
    [Serializable]
    public class MyGamesAsTurnStepsReply : garvoVoMessageBase
    {
        public List<TurnStepAdditionalDataTuple> Games { get; set; } = new List<TurnStepAdditionalDataTuple>();
        public List<TurnStepAdditionalDataTuple> UnarchivedEndedGames { get; set; } = new List<TurnStepAdditionalDataTuple>();
        public List<TurnStepAdditionalDataTuple> GamesWithPlayerIsAi { get; set; } = new List<TurnStepAdditionalDataTuple>();
        public DateTime ServerTime { get; set; }
        public Guid UserId { get; set; }
    }
}

namespace garvoVo.BaseLogic.TurnSteps
{
    /// <summary>One online game as the server keeps it: its creation data, creator, AI seats and turn steps.</summary>
    [Serializable]
    public class TurnStepAdditionalDataTuple
    {
        public IAdditionalGameData AdditionalGameData { get; set; }
        public Guid CreatorId { get; set; }
        public List<Guid> AiPlayers { get; set; } = new List<Guid>();
        public List<Guid> Accepted { get; set; } = new List<Guid>();
        public List<TurnStep> TurnSteps { get; set; } = new List<TurnStep>();
        public bool GameEnded { get; set; }
        public Guid NextPlayer { get; set; }
    }
}
