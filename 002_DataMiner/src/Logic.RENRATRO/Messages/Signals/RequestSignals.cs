using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.Messages.Signals
{
    // A player's moves as sent to the server in an online game (MessageManager.QueuedServerMessages).

    [Serializable]
    public class RequestPassSignal : GameSignal
    {
    }

    [Serializable]
    public class RequestExchangeActionSignal : GameSignal
    {
        public int ActionIndex { get; set; }
    }

    [Serializable]
    public class RequestFactionActionSignal : GameSignal
    {
        public int ActionIndex { get; set; }
    }

    [Serializable]
    public class RequestCompleteChooseBooleanSignal : GameSignal
    {
        public bool Boolean { get; set; }
    }

    [Serializable]
    public class RequestCompleteChooseColorSignal : GameSignal
    {
        public FieldColor FieldColor { get; set; }
    }

    [Serializable]
    public class RequestCompleteChooseFactionSignal : GameSignal
    {
        public FactionType FactionType { get; set; }
    }

    [Serializable]
    public class RequestCompleteChooseIntegerSignal : GameSignal
    {
        public int Id { get; set; }
    }

    [Serializable]
    public class RequestCompleteChooseInteger2Signal : GameSignal
    {
        public int ChosenInteger1 { get; set; }
        public int ChosenInteger2 { get; set; }
    }

    [Serializable]
    public class RequestCompleteChooseRessourceSignal : GameSignal
    {
        public RessourceType ChosenRessource { get; set; }
    }
}
