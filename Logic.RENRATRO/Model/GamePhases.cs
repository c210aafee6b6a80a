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
        GameFinished
    }
}
