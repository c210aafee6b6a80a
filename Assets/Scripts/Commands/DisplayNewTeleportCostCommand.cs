/*
 * Announces a player's new teleport cost. Execute resolves its promise at once, and
 * MessageAsString localizes a template filled with the faction name alone.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;

namespace Assets.Scripts.Commands
{
    public class DisplayNewTeleportCostCommand : ICommand
    {
        public DisplayNewTeleportCostCommand(Guid playerId, Dictionary<RessourceType, int> teleportCost)
        {
            PlayerId = playerId;
            TeleportCost = teleportCost;
        }

        private Guid PlayerId { get; set; }
        private Dictionary<RessourceType, int> TeleportCost { get; set; }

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

            // The template receives a single argument, {0} for the faction. TeleportCost is not
            // passed, so a template containing {1} would make string.Format throw a
            // FormatException.
            return string.Format(
                ScriptLocalization.Get("DisplayNewTeleportCostCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction));
        }
    }
}
