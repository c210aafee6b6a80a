/*
 * Passes a player's yes/no choice to the game logic controller for the current game and resolves
 * once that call returns. An exception from the request rejects the promise through Execute.
 * MessageAsString returns an empty string when no game data is loaded. Otherwise it formats the
 * localized faction name with the boolean value.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Controller;
    using garvoVo.Logic.RENRATRO.Model;
    using I2.Loc;
    using Promises;
    using System;

    public class DisplayCompleteChooseBooleanCommand : ICommand
    {
        public DisplayCompleteChooseBooleanCommand(bool boolean, Guid playerId)
        {
            this.Boolean = boolean;
            this.PlayerId = playerId;
        }

        private bool Boolean { get; set; }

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

        private void DoExecute(Deferred<System.Exception> def)
        {
            // The request runs synchronously, so the resolve below happens only after the game
            // logic has processed the choice.
            GameLogicController.RequestCompleteChooseBoolean(GameHolderBase<Game, Player, Statistics>.Instance.GetCurrentGameData().Data, this.Boolean, this.PlayerId, MessageManager.Instance);
            def.Resolve();
        }

        public string MessageAsString()
        {
            // The null check lets this message be built even before a game exists, returning an
            // empty string in that case.
            if (GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData() != null)
            {
                Game game = GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data;
                return string.Format(ScriptLocalization.Get("DisplayCompleteChooseBooleanCommand"), ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction.ToString()), this.Boolean);
            }
            return string.Empty;
        }
    }
}
