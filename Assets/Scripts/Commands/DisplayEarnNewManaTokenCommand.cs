/*
 * Display command for a player earning mana tokens. Execute resolves its promise at once, and
 * MessageAsString builds a localized log line from the current game's player faction and the
 * stored amount.
 */
using UnityEngine;

using System;


using garvoVo.Logic.RENRATRO;
using I2.Loc;

namespace Assets.Scripts.Commands
{
    public class DisplayEarnNewManaTokenCommand : ICommand
    {
        public DisplayEarnNewManaTokenCommand(Guid playerId, int amount)
        {
            PlayerId = playerId;
            Amount = amount;
        }

        private Guid PlayerId { get; set; }
        private int Amount { get; set; }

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

            // The template's {0} gets the faction's localized name, looked up under "FactionName"
            // followed by the faction value, and {1} gets Amount.
            return string.Format(
                ScriptLocalization.Get("DisplayEarnNewManaTokenCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction),
                Amount);
        }
    }
}
