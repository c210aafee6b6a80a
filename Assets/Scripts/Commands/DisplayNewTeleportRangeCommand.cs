/*
 * Announces a player's new teleport range. Execute settles its promise immediately with no
 * animation, and MessageAsString returns the localized template filled with the player's faction
 * name.
 */
using UnityEngine;

using System;


using garvoVo.Logic.RENRATRO;
using I2.Loc;

namespace Assets.Scripts.Commands
{
    public class DisplayNewTeleportRangeCommand : ICommand
    {
        public DisplayNewTeleportRangeCommand(Guid playerId, int teleportRange)
        {
            PlayerId = playerId;
            TeleportRange = teleportRange;
        }


        private Guid PlayerId { get; set; }
        private int TeleportRange { get; set; }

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

            // Only the faction name is passed, as {0}; TeleportRange is not among the format
            // arguments.
            return string.Format(
                ScriptLocalization.Get("DisplayNewTeleportRangeCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction));
        }
    }
}
