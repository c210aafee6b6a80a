/*
 * Describes a player returning a round scroll without animating it. DoExecute resolves at once,
 * and MessageAsString fills the localized "DisplayScrollReturnedCommand" text with the faction
 * name and the scroll index.
 */
using System;
using Promises;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;

namespace Assets.Scripts.Commands
{

    /// <summary>
    /// Definition of display return of scroll command
    /// </summary>
    public class DisplayScrollReturnedCommand : ICommand
    {
        public DisplayScrollReturnedCommand(Guid playerId, int scrollIndex)
        {
            this.PlayerId = playerId;
            this.ScrollIndex = scrollIndex;
        }

        private Guid PlayerId { get; set; }

        private int ScrollIndex { get; set; }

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
            // Nothing waits on an animation, so the promise is settled before Execute returns it.
            def.Resolve();
        }

        public string MessageAsString()
        {
            // The index is formatted as stored; no offset is added, unlike the 1-based field
            // coordinates in the building message.
            var game = GameHolder._.GetCurrentGameData().Data;
            return string.Format(
                ScriptLocalization.Get("DisplayScrollReturnedCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction),
                this.ScrollIndex);
        }

    }

}
