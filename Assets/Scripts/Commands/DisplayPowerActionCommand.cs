/*
 * Highlights which power action a player used, forwards the request to the game logic, then
 * resolves without waiting. The action index selects both the HUD source and the action requested.
 * MessageAsString puts the faction name and that same index into the localized text.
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
    /// Command for display using power action
    /// </summary>
    public class DisplayPowerActionCommand : ICommand
    {
        public DisplayPowerActionCommand(Guid playerId, int actionIndex)
        {
            this.PlayerId = playerId;
            this.ActionIndex = actionIndex;
        }

        private Guid PlayerId { get; set; }

        private int ActionIndex { get; set; }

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
            // The source is the enum value offset from PowerAction by one plus the index: index 0
            // selects the member right after PowerAction, and index 2 the third member after it.
            PlayerInfosManager._.GetPlayerInfo(PlayerId).ShowSource(
                IncomeSource.PowerAction + 1 + this.ActionIndex,
                PlayerId);
            
            GameLogicController.RequestPowerAction(
                GameHolder.Instance.GetCurrentGameData().Data,
                this.PlayerId,
                this.ActionIndex,
                MessageManager.Instance);

            def.Resolve();
        }

        public string MessageAsString()
        {
            var game = GameHolder._.GetCurrentGameData().Data;
            // The raw ActionIndex is formatted, with no offset added.
            return string.Format(
                ScriptLocalization.Get("DisplayPowerActionCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction),
                this.ActionIndex);
        }

    }

}
