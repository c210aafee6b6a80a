/*
 * Holds the player, multiplier, source resource type and resource dictionary of a
 * resource-per-resource gain. Its Execute resolves the returned promise immediately and
 * MessageAsString returns an empty string, so these values drive neither an animation nor a log
 * line.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Model;

namespace Assets.Scripts.Commands
{
    public class DisplayEarnRessourcePerRessourceCommand : ICommand
    {
        public DisplayEarnRessourcePerRessourceCommand(Guid playerId, int multiplicator, RessourceType fromRessource, Dictionary<RessourceType, int> ressourceDict)
        {
            PlayerId = playerId;
            Multiplicator = multiplicator;
            FromRessource = fromRessource;
            RessourceDict = ressourceDict;
        }

        private Guid PlayerId { get; set; }
        private int Multiplicator { get; set; }
        private RessourceType FromRessource { get; set; }
        private Dictionary<RessourceType, int> RessourceDict { get; set; }

        /// <summary>
        /// Exceptions thrown synchronously by DoExecute become a rejection of the same promise
        /// instead of escaping to the caller, so the caller gets a promise back in both cases.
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
