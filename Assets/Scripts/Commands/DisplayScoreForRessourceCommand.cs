/*
 * Holds a player, a resource type, a required amount, a score per amount and the score gained, yet
 * its display does nothing visible. DoExecute resolves the promise immediately and MessageAsString
 * returns an empty string. Execute keeps the shared pattern of turning any synchronous exception
 * into a rejected promise.
 */
using System;
using Promises;
using garvoVo.Logic.RENRATRO.Model;

namespace Assets.Scripts.Commands
{

    /// <summary>
    /// The constructor passes all five values straight into private properties, with no checks.
    /// </summary>
    public class DisplayScoreForRessourceCommand : ICommand
    {
        public DisplayScoreForRessourceCommand(Guid playerId, RessourceType ressourceType, int requiredAmout, int scoreperamount, int gainedscore)
        {
            this.PlayerId = playerId;
            this.RessourceType = ressourceType;
            this.RequiredAmout = requiredAmout;
            this.Scoreperamount = scoreperamount;
            this.Gainedscore = gainedscore;
        }

        private Guid PlayerId { get; set; }

        private RessourceType RessourceType { get; set; }

        private int RequiredAmout { get; set; }

        private int Scoreperamount { get; set; }

        private int Gainedscore { get; set; }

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
