using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    [Serializable]
    public enum GamePhases
    {
        ChooseFaction,
        ChooseVulcanColor,
        PlaceHouseFreely,
        ExchangeScroll,
        PlayGame,
        GameFinished,

        CHOOSE_FACTION = ChooseFaction,
        CHOOSE_VULCAN_COLOR = ChooseVulcanColor,
        PLACE_INITIAL_WORKER = PlaceHouseFreely,
        // Placing the initial dwellings takes an undo snapshot in this phase.
        Setup = PlaceHouseFreely,
        EXCHANGE_ROUND_SCROLL = ExchangeScroll,
        // Choosing the first bonus scrolls takes an undo snapshot in this phase.
        Scoring = ExchangeScroll,
        // Closing the scroll choice after a pass reverts the pass.
        Idle = PlayGame
    }
}
