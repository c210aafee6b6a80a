using System;
using Promises;

namespace Assets.Scripts.Commands
{
    /// <summary>
    /// An online game every player is ready for (the game is already held): it becomes the current game, the game's
    /// setup runs, the screen is shown, then the game starts in the logic and the HUD follows.
    /// </summary>
    public abstract class DisplayReadyToPlayCommandBase : ICommand
    {
        protected readonly Guid gameId;

        protected DisplayReadyToPlayCommandBase(Guid gameId)
        {
            this.gameId = gameId;
        }

        protected abstract void AdditionalSetup();

        protected abstract Promise StartGame();

        protected abstract Promise StartGameAnimation();

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                GameHolder.Instance.CurrentGameGuid = gameId;
                AdditionalSetup();
                GameScreenStarter.Show(gameId, false, false).Done(() => StartGame().Done(() => StartGameAnimation().Done(def.Resolve)));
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
