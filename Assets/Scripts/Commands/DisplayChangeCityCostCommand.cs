/*
 * Holds a player and a new city cost as a command. Executing it only resolves, so Execute returns
 * a promise that is already settled and no view changes. MessageAsString returns an empty string.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Model;
    using Promises;
    using System;

    public class DisplayChangeCityCostCommand : ICommand
    {
        public DisplayChangeCityCostCommand(Guid playerId, int newCost)
        {
            this.PlayerId = playerId;
            this.NewCost = newCost;
        }

        private void DoExecute(Deferred<System.Exception> def)
        {
            // The new cost is only stored on the instance; nothing uses it when the command runs.
            def.Resolve();
        }

        public string MessageAsString()
        {
            return string.Empty;
        }

        private Guid PlayerId { get; set; }

        private int NewCost { get; set; }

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
