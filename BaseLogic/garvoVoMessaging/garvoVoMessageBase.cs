using System;

namespace garvoVo.Logic.Base.garvoVoMessaging
{
    /// <summary>A message between the players' clients and the game: the unit of a turn step's log.</summary>
    [Serializable]
    public abstract class garvoVoMessageBase
    {
    }
}
