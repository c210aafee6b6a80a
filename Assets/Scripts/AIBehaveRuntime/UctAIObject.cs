using System;
using _GarvoVoLibs;
using garvoVo.Logic.RENRATRO.AI;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine;

namespace Assets.Scripts.AIBehaveRuntime
{
    /// <summary>An AI seat's object: makes the seat's ItxmAI (at the seat's level) on the first Init (or when forced) and keeps it for the game.</summary>
    public class UctAIObject : MonoBehaviour, IAIObject<ItxmAI, Game>
    {
        public int PlayerIndex = -1;

        public ItxmAI AI { get; private set; }

        public void Init(Game game, int playerIndex, bool forceNew)
        {
            if (AI == null || forceNew)
            {
                // The seat's level: its name ends with "(" + ParameterHolder.AIDifficulties[level] + ")", as the new-game screen lists it.
                string name = game.Players[game.PlayerGuidsSorted[playerIndex]].Name ?? string.Empty;
                string[] levels = ParameterHolder._ == null ? null : ParameterHolder._.AIDifficulties;
                AI = new ItxmAI { Level = levels == null ? 0 : Math.Max(0, Array.FindIndex(levels, l => name.EndsWith("(" + l + ")"))), Log = Db.LogWarning };
            }
            PlayerIndex = playerIndex;
        }

        /// <summary>Drops the AI (leaving a game): the next Init makes a new one.</summary>
        public void ResetInitialization()
        {
            AI = null;
            PlayerIndex = -1;
        }
    }
}
