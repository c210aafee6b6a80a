using System;

namespace garvoVo.Logic.RENRATRO.Model
{
    /// <summary>How the players get their factions.</summary>
    [Serializable]
    public enum SelectionMode
    {
        // In seat order each player picks a faction (InteractionChooseFaction); the only mode the logic plays.
        Free
    }
}
