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

namespace garvoVo.Logic.RENRATRO.Messages.Signals
{
    // The moves the client requests without a command of their own (MessageManager.Request...), sent the same way.

    [Serializable]
    public class RequestTerraformSignal : GameSignal
    {
    }

    [Serializable]
    public class RequestUpgradeBuildingSignal : GameSignal
    {
        public BuildingType BuildingType { get; set; }
    }

    [Serializable]
    public class RequestUpgradeShipSignal : GameSignal
    {
    }

    [Serializable]
    public class RequestUpgradeShovelSignal : GameSignal
    {
    }

    [Serializable]
    public class RequestSpecialActionSignal : GameSignal
    {
        public int ActionIndex { get; set; }
    }

    [Serializable]
    public class RequestPowerActionSignal : GameSignal
    {
        public int ActionIndex { get; set; }
    }

    [Serializable]
    public class RequestBlockPowerActionSignal : GameSignal
    {
        public int ActionIndex { get; set; }
    }

    [Serializable]
    public class RequestPlacePriestSignal : GameSignal
    {
    }

    [Serializable]
    public class RequestSpendPriestSignal : GameSignal
    {
    }

    [Serializable]
    public class RequestEndTurnSignal : GameSignal
    {
    }

    /// <summary>A player gives up (any time, also in another's turn): the game's last move.</summary>
    [Serializable]
    public class RequestSurrenderSignal : GameSignal
    {
        public Guid PlayerId { get; set; }
    }

    [Serializable]
    public class RequestSetPowerPreferencesSignal : GameSignal
    {
        public int MaxPower { get; set; }
        public bool[] Switches { get; set; }
    }
}
