using System;
using garvoVo.Logic.RENRATRO.Model;

namespace garvoVo.Logic.RENRATRO.Controller
{
    public static class PlayerController
    {
        /// <summary>A player without a faction yet (a FactionCreators' Create gives it one).</summary>
        public static Player CreatePlayer(string name, Guid id, bool isAI)
        {
            return new Player
            {
                Id = id,
                Name = name,
                IsAI = isAI,
                Stats = new Statistics()
            };
        }
    }
}
