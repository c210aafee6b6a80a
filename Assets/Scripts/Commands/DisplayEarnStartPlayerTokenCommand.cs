/*
 * Display command for a player receiving the start player token. Execute resolves its promise
 * immediately, and MessageAsString returns an empty string, so no animation or log line is
 * produced.
 */
using UnityEngine;

using System;


using garvoVo.Logic.RENRATRO;

namespace Assets.Scripts.Commands
{
    public class DisplayEarnStartPlayerTokenCommand : ICommand
    {
        public DisplayEarnStartPlayerTokenCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

        private Guid PlayerId { get; set; }

        /// <summary>
        /// Rejections carry any exception thrown synchronously by DoExecute; otherwise the promise
        /// comes back already resolved.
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
            var game = GameHolder.Instance.GetCurrentGameData().Data;

            return string.Empty;
        }
    }
}
