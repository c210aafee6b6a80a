/*
 * Carries the player, cult resource and cult index of a placed priest, but its display does
 * nothing visible. DoExecute resolves the promise as soon as it runs, and MessageAsString yields
 * an empty string. Execute still wraps the call in the usual Deferred, so the promise is resolved
 * before Execute returns it.
 */
using System;
using Promises;
using garvoVo.Logic.RENRATRO.Model;

namespace Assets.Scripts.Commands
{

    /// <summary>
    /// Command for display priest is placed
    /// </summary>
    public class DisplayPriestPlacedCommand : ICommand
    {
        public DisplayPriestPlacedCommand(Guid playerId, RessourceType cult, int cultIndex)
        {
            this.PlayerId = playerId;
            this.Cult = cult;
            this.CultIndex = cultIndex;
        }

        private Guid PlayerId { get; set; }

        private RessourceType Cult { get; set; }

        private int CultIndex { get; set; }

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
