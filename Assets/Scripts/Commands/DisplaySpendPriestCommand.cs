/*
 * Marks the power-action source on the player's HUD, asks the game logic to spend a priest for
 * that player, and resolves right after the request returns. MessageAsString formats the localized
 * faction name into the "DisplaySpendPriestCommand" text.
 */
using System;
using Promises;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using I2.Loc;

namespace Assets.Scripts.Commands
{

    /// <summary>
    /// Command for using power action to spend priests on cult
    /// </summary>
    public class DisplaySpendPriestCommand : ICommand
    {
        public DisplaySpendPriestCommand(Guid playerId)
        {
            this.PlayerId = playerId;
        }

        private Guid PlayerId { get; set; }

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                this.DoExecute(def);
            }
            catch (Exception e)
            {
                def.Reject(e);
            }

            return def.Promise();
        }

        private void DoExecute(Deferred<Exception> def)
        {
            // The base PowerAction source is used, the same one the priest placement command
            // shows.
            PlayerInfosManager._.GetPlayerInfo(PlayerId).ShowSource(IncomeSource.PowerAction, PlayerId);

            GameLogicController.RequestSpendPriest(GameHolder.Instance.GetCurrentGameData().Data, this.PlayerId, MessageManager.Instance);

            // The promise does not wait for anything RequestSpendPriest starts.
            def.Resolve();
        }


        public string MessageAsString()
        {
            var game = GameHolder._.GetCurrentGameData().Data;
            return string.Format(
                ScriptLocalization.Get("DisplaySpendPriestCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction));
        }

    }

}
