/*
 * Holds a player as a command whose execution only resolves. The promise from Execute is therefore
 * already settled on return and nothing is shown. MessageAsString returns an empty string.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Controller;
    using garvoVo.Logic.RENRATRO.Model;
    using Promises;
    using System;

    public class DisplayDoubleActionCommand : ICommand
    {
        public DisplayDoubleActionCommand(Guid playerId)
        {
            this.PlayerId = playerId;
        }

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
            // Resolving immediately lets any chained command run without delay.
            def.Resolve();
        }

        public string MessageAsString()
        {
            return string.Empty;
        }
    }
}
