/*
 * Shows a player's shovel upgrade on the race view and waits for it: the promise resolves only
 * when the promise from RaceViewManager.ShovelUpgraded is done. MessageAsString puts the faction
 * name and the new shovel cost into the localized text.
 */
namespace Assets.Scripts.Commands
{
    using System;

    using Promises;

    using garvoVo.Logic.RENRATRO.Controller;
    using garvoVo.Logic.RENRATRO.Model;
    using garvoVo.Logic.RENRATRO.Model.Actions;

    using UnityEngine;

    using I2.Loc;

    /// <summary>
    /// definition of command for displaying shov upgrade
    /// </summary>
    public class DisplayShovelUpgradedCommand : ICommand
    {
        public DisplayShovelUpgradedCommand(Guid playerId, int newShovelCost)
        {
            this.PlayerId = playerId;
            this.NewShovelCost = newShovelCost;
        }

        private Guid PlayerId { get; set; }

        private int NewShovelCost { get; set; }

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
            var currentPlayer = GameHolder._.GetCurrentGameData().Data.Players[this.PlayerId];
            // If ShovelUpgraded's promise never completes, this command's promise stays pending,
            // since nothing else resolves it.
            RaceViewManager._.ShovelUpgraded(currentPlayer, this.NewShovelCost).Done(() => def.Resolve());
        }
        

        public string MessageAsString()
        {
            var game = GameHolder._.GetCurrentGameData().Data;
            // NewShovelCost is the value passed at construction and is not read back from the
            // player.
            return string.Format(
                ScriptLocalization.Get("DisplayShovelUpgradedCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction),
                this.NewShovelCost);
        }
    }

}
