/*
 * Holds a player and a new special ability as a command. Executing it only resolves, so the
 * promise from Execute is already settled on return. MessageAsString returns an empty string, so
 * this event adds no message text.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Model;
    using Promises;
    using System;

    public class DisplayAddSpecialAbilityCommand : ICommand
    {
        public DisplayAddSpecialAbilityCommand(Guid playerId, SpecialAbility newAbility)
        {
            this.PlayerId = playerId;
            this.NewAbility = newAbility;
        }

        private void DoExecute(Deferred<System.Exception> def)
        {
            // Nothing is shown on screen for the new ability; only the promise settles.
            def.Resolve();
        }

        public string MessageAsString()
        {
            return string.Empty;
        }

        private Guid PlayerId { get; set; }

        private SpecialAbility NewAbility { get; set; }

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
