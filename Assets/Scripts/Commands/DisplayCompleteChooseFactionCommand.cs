/*
 * Passes a player's chosen faction to the game logic controller for the current game and resolves
 * when the call returns. An exception from the request rejects the promise through Execute.
 * MessageAsString names the player by the player's Name rather than by a localized faction name,
 * and adds the chosen faction type.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Controller;
    using garvoVo.Logic.RENRATRO.Model;
    using I2.Loc;
    using Promises;
    using System;

    public class DisplayCompleteChooseFactionCommand : ICommand
    {
        public DisplayCompleteChooseFactionCommand(FactionType factionType, Guid playerId)
        {
            this.FactionType = factionType;
            this.PlayerId = playerId;
        }

        private FactionType FactionType { get; set; }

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
            // The promise resolves only after this synchronous request has been processed.
            GameLogicController.RequestCompleteChooseFaction(GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data, this.FactionType, this.PlayerId, MessageManager._);
            def.Resolve();
        }

        public string MessageAsString()
        {
            Game game = GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data;
            // This is the player's Name, not a faction lookup, and the chosen faction fills the
            // second placeholder as enum text.
            return string.Format(ScriptLocalization.Get("DisplayCompleteChooseBooleanCommand"), game.Players[this.PlayerId].Name, this.FactionType);
        }
    }
}
