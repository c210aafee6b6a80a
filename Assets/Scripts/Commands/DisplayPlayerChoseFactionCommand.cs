/*
 * Gives a player's faction choice a command that settles at once: DoExecute resolves the promise
 * straight away, so whatever awaits Execute continues without delay.
 */
using System;
using Promises;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;

namespace Assets.Scripts.Commands
{

    /// <summary>
    /// Command for display player choose a faction
    /// </summary>
    public class DisplayPlayerChoseFactionCommand : ICommand
    {
        public DisplayPlayerChoseFactionCommand(Guid playerId, FactionType factionType)
        {
            this.PlayerId = playerId;
            this.FactionType = factionType;
        }

        private Guid PlayerId { get; set; }

        private FactionType FactionType { get; set; }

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
            // An empty string is returned instead of localized text, so this command adds no
            // wording of its own.
            return string.Empty;
        }

    }

}
