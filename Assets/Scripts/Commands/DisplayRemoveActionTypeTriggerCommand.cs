/*
 * Records a player, an action type and a list of actions being removed, and settles at once.
 * DoExecute resolves the promise immediately and MessageAsString returns an empty string, so
 * nothing is shown or described.
 */
using System;
using System.Collections.Generic;
using Promises;
using garvoVo.Logic.RENRATRO.Model.Actions;

namespace Assets.Scripts.Commands
{

    /// <summary>
    /// Command for display remove of action type triggers
    /// </summary>
    public class DisplayRemoveActionTypeTriggerCommand : ICommand
    {
        public DisplayRemoveActionTypeTriggerCommand(Guid playerId, ActionType actionType, List<RENRATROActionBase> actionstoremove)
        {
            this.PlayerId = playerId;
            this.ActionType = actionType;
            // Only the list reference is kept, so later changes to the caller's list are visible
            // through this property.
            Actionstoremove = actionstoremove;
        }

        private Guid PlayerId { get; set; }

        private ActionType ActionType { get; set; }

        private List<RENRATROActionBase> Actionstoremove { get; set; }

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
            def.Resolve();
        }

        public string MessageAsString()
        {
            return string.Empty;
        }

    }

}
