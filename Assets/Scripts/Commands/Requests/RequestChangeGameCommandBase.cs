using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using Promises;

namespace Assets.Scripts.Commands.Requests
{
    /// <summary>
    /// Switches the screen to another held game (e.g. the next game where it is this player's turn). There is no
    /// server to fetch the game from, so the client's copy is used: the game's subclass registers it, it keeps its
    /// seats, the commands of the game on screen are dropped and the game is reloaded onto the screen.
    /// </summary>
    public abstract class RequestChangeGameCommandBase : ICommand
    {
        protected readonly Guid gameId;

        protected RequestChangeGameCommandBase(Guid gameId)
        {
            this.gameId = gameId;
        }

        /// <summary>Holds the fetched game in the game holder.</summary>
        protected abstract void AdditionalGameSetupStep(IBaseGameBase game);

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                var held = GameHolder.Instance.Games[gameId];
                bool isLocal = held.IsLocal;
                List<Guid> localPlayers = held.LocalPlayers;
                List<Guid> aiPlayers = held.AiPlayers;
                MessageManager.Instance.EmptyQueues();
                AdditionalGameSetupStep(held.Data);
                var fetched = GameHolder.Instance.Games[gameId];
                fetched.IsLocal = isLocal;
                fetched.LocalPlayers = localPlayers;
                fetched.AiPlayers = aiPlayers;
                MessageManager.Instance.DisplayReloadGame(fetched.Data, isLocal);
                def.Resolve();
            }
            catch (Exception e)
            {
                def.Reject(e);
            }
            return def.Promise();
        }

        // A screen being loaded writes no line in the game log.
        public string MessageAsString()
        {
            return "";
        }
    }
}
