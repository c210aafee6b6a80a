/*
 * Stores a player and an action index for a faction action display. Executing it resolves the
 * promise at once, and MessageAsString yields an empty string, so it adds no animation and no log
 * line.
 */
using UnityEngine;

using System;

using garvoVo.Logic.RENRATRO;

namespace Assets.Scripts.Commands
{
    public class DisplayFactionActionCommand : ICommand
    {
        public DisplayFactionActionCommand(Guid playerId, int actionIndex)
        {
            PlayerId = playerId;
            ActionIndex = actionIndex;
        }

        private Guid PlayerId { get; set; }
        private int ActionIndex { get; set; }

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

        /// <summary>
        /// Resolves synchronously, so the promise from Execute is already settled.
        /// </summary>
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
