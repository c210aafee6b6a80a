/*
 * Passes a player's chosen field colour to the game logic controller for the current game, then
 * resolves. The request is synchronous, so the promise settles only after the logic has handled
 * the choice, and a thrown exception rejects it instead. MessageAsString formats the localized
 * faction name together with the colour value.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Controller;
    using garvoVo.Logic.RENRATRO.Model;
    using garvoVo.Logic.RENRATRO.Model.Map;
    using I2.Loc;
    using Promises;
    using System;

    public class DisplayCompleteChooseColorCommand : ICommand
    {
        public DisplayCompleteChooseColorCommand(FieldColor fieldColor, Guid playerId)
        {
            this.FieldColor = fieldColor;
            this.PlayerId = playerId;
        }

        private FieldColor FieldColor { get; set; }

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
            // Game data is read fresh at execution time, not when the command was created.
            GameLogicController.RequestCompleteChooseColor(GameHolderBase<Game, Player, Statistics>.Instance.GetCurrentGameData().Data, this.FieldColor, this.PlayerId, MessageManager.Instance);
            def.Resolve();
        }

        public string MessageAsString()
        {
            Game game = GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data;
            // The colour fills the second placeholder through its enum ToString text. This method
            // reads game data without a null check.
            return string.Format(ScriptLocalization.Get("DisplayCompleteChooseBooleanCommand"), ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction.ToString()), this.FieldColor);
        }
    }
}
