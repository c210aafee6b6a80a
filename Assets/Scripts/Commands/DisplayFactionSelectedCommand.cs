/*
 * Records that a player chose a faction. Execute resolves immediately, and MessageAsString formats
 * a localized announcement with the player's name and the chosen faction.
 */
using UnityEngine;

using System;


using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;

namespace Assets.Scripts.Commands
{
    public class DisplayFactionSelectedCommand : ICommand
    {
        public DisplayFactionSelectedCommand(Guid playerId, FactionType factionType)
        {
            PlayerId = playerId;
            FactionType = factionType;
        }

        private Guid PlayerId { get; set; }
        private FactionType FactionType { get; set; }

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

            // Here the player's Name itself is used as the localization key. FactionType goes into
            // {1} unlocalized, as its enum name, rather than through a "FactionName" lookup.
            return string.Format(
                ScriptLocalization.Get("DisplayFactionSelectedCommand"),
                ScriptLocalization.Get(game.Players[PlayerId].Name),
                FactionType);
        }
    }
}
