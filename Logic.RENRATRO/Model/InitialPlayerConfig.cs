using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    /// <summary>A player's set-up for a new game. Only named by DisplayReplayGameCommand's using alias; no file uses a member.</summary>
    [Serializable]
    public class InitialPlayerConfig
    {
    }
}
