/*
 * Carries a player, resource type and earned score for a score-per-resource gain. Execute resolves
 * at once without animation, and MessageAsString returns an empty string, so nothing is shown or
 * logged for it.
 */
using UnityEngine;

using System;

using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Model;

namespace Assets.Scripts.Commands
{
    public class DisplayEarnScorePerRessourceCommand : ICommand
    {
        public DisplayEarnScorePerRessourceCommand(Guid playerId, RessourceType ressourceType, int earnedscore)
        {
            PlayerId = playerId;
            RessourceType = ressourceType;
            Earnedscore = earnedscore;
        }

        private Guid PlayerId { get; set; }
        private RessourceType RessourceType { get; set; }
        private int Earnedscore { get; set; }

        /// <summary>
        /// DoExecute settles the Deferred synchronously, so the promise handed back is already
        /// settled when returned.
        /// </summary>
        public Promises.Promise<Exception> Execute()
        {
            var def = new Promises.Deferred<Exception>();
            try
            {
                DoExecute(def);
            }
            catch (Exception ex)
            {
                def.Reject(ex);
            }
            return def.Promise();
        }

        private void DoExecute(Promises.Deferred<Exception> def)
        {
            def.Resolve();
        }

        public string MessageAsString()
        {
            return string.Empty;
        }
    }
}
