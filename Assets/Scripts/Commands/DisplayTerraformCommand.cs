/*
 * Marks the PowerAction1 source on the player's HUD, asks the game logic to terraform for that
 * player, and resolves as soon as RequestTerraform returns. MessageAsString formats the localized
 * faction name into the "DisplayTerraformCommand" text.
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
    /// Command for display use of terraforming
    /// </summary>
    public class DisplayTerraformCommand : ICommand
    {
        public DisplayTerraformCommand(Guid playerId)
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
            // PowerAction1 is a named member here, not computed from an index as in the numbered
            // power-action command.
            PlayerInfosManager._.GetPlayerInfo(PlayerId).ShowSource(IncomeSource.PowerAction1, PlayerId);

            GameLogicController.RequestTerraform(
                GameHolder.Instance.GetCurrentGameData().Data,
                PlayerId,
                MessageManager.Instance);

            // Settling here does not wait on anything the terraform request starts.
            def.Resolve();
        }

        public string MessageAsString()
        {
            var game = GameHolder._.GetCurrentGameData().Data;
            return string.Format(
                ScriptLocalization.Get("DisplayTerraformCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction));
        }


    }

}
