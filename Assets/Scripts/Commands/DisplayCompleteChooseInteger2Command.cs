/*
 * Passes a player's two chosen integers to the game logic controller, in the order given, then
 * resolves once the call returns. An exception from that request rejects the promise through
 * Execute. MessageAsString formats the localized faction name followed by both integers, so the
 * values 3 and 7 fill the second and third placeholders in that order.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Controller;
    using garvoVo.Logic.RENRATRO.Model;
    using I2.Loc;
    using Promises;
    using System;

    public class DisplayCompleteChooseInteger2Command : ICommand
    {
        public DisplayCompleteChooseInteger2Command(int chosenInteger1, int chosenInteger2, Guid playerId)
        {
            this.ChosenInteger1 = chosenInteger1;
            this.ChosenInteger2 = chosenInteger2;
            this.PlayerId = playerId;
        }

        private int ChosenInteger1 { get; set; }

        private int ChosenInteger2 { get; set; }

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
            // The first integer goes before the second, so swapping the constructor arguments
            // changes what the logic receives.
            GameLogicController.RequestCompleteChooseInteger2(GameHolderBase<Game, Player, Statistics>.Instance.GetCurrentGameData().Data, this.ChosenInteger1, this.ChosenInteger2, this.PlayerId, MessageManager.Instance);
            def.Resolve();
        }

        public string MessageAsString()
        {
            Game game = GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data;
            // This method reads game data without a null check, unlike the single-integer variant.
            return string.Format(ScriptLocalization.Get("DisplayCompleteChooseInteger2Command"), ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction.ToString()), this.ChosenInteger1, this.ChosenInteger2);
        }
    }
}
