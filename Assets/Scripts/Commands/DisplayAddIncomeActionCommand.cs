/*
 * Holds a player and a newly added income action as a command. Executing it only resolves, so
 * Execute returns a promise that is already settled and nothing changes on screen. MessageAsString
 * returns an empty string for it.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Model;
    using garvoVo.Logic.RENRATRO.Model.Actions;
    using Promises;
    using System;

    public class DisplayAddIncomeActionCommand : ICommand
    {
        public DisplayAddIncomeActionCommand(Guid playerId, RENRATROActionBase newAction)
        {
            this.PlayerId = playerId;
            this.NewAction = newAction;
        }

        private void DoExecute(Deferred<System.Exception> def)
        {
            // No view update happens here; the stored action is only kept on the instance.
            def.Resolve();
        }

        public string MessageAsString()
        {
            return string.Empty;
        }

        private Guid PlayerId { get; set; }

        private RENRATROActionBase NewAction { get; set; }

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
