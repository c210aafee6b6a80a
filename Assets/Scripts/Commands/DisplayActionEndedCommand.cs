/*
 * Shows that one player's action has ended and then hands control on to whoever acts next. A local
 * player's game screen is told the action ended. An AI player has its turn played at once against
 * the current game data. Execute wraps DoExecute so that any exception thrown during this
 * synchronous work rejects the returned promise instead of leaving the call.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Model;
    using Promises;
    using System;

    public class DisplayActionEndedCommand : ICommand
    {
        public DisplayActionEndedCommand(Guid playerId)
        {
            this.PlayerId = playerId;
        }

        private void DoExecute(Deferred<System.Exception> def)
        {
            // Local players are checked before AI players, so a Guid found in both lists is
            // treated as local.
            if (GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().LocalPlayers.Contains(this.PlayerId))
            {
                MainGameScreenManager._.ActionEnded();
            }
            else if (GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().AiPlayers.Contains(this.PlayerId))
            {
                Game game = GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data;
                // The AI is chosen by the player's position in PlayerGuidsSorted, not by the Guid
                // itself. Its whole turn runs inside this call, before the resolve below.
                AIHolder.Instance.SelectedAI(game.PlayerGuidsSorted.IndexOf(this.PlayerId)).AI.PlayerTurn(game, game.Players[this.PlayerId], MessageManager.Instance);
            }
            // A player in neither list falls through to this line, so the command then only
            // resolves.
            def.Resolve();
        }

        public string MessageAsString()
        {
            return string.Empty;
        }

        private Guid PlayerId { get; set; }

        public Promise<System.Exception> Execute()
        {
            Deferred<System.Exception> def = new Deferred<System.Exception>();
            try
            {
                this.DoExecute(def);
            }
            catch (System.Exception exception)
            {
                def.Reject(exception);
            }
            return def.Promise();
        }
    }
}
