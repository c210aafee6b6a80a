/*
 * Command object that carries a list of Guids for a draw display. Executing it settles its promise
 * at once with no visual effect, and its log text is empty, so nothing is shown or logged for it.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using garvoVo.Logic.RENRATRO;

namespace Assets.Scripts.Commands
{
    public class DisplayDrawCommand : ICommand
    {
        public DisplayDrawCommand(List<Guid> scoreorder)
        {
            Scoreorder = scoreorder;
        }
        private List<Guid> Scoreorder { get; set; }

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
