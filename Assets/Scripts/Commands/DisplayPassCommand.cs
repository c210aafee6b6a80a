/*
 * Turns a player's pass into a game logic request and a log line. DoExecute calls
 * GameLogicController.RequestPass with the current game data, the player and the MessageManager,
 * then resolves once that call returns. MessageAsString names the passing faction.
 */
using UnityEngine;

using System;

using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Controller;
using I2.Loc;

namespace Assets.Scripts.Commands
{
    public class DisplayPassCommand : ICommand
    {
        public DisplayPassCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

        private Guid PlayerId { get; set; }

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
            // If RequestPass throws, the exception propagates to Execute, which rejects the
            // promise instead of resolving it.
            GameLogicController.RequestPass(GameHolder.Instance.GetCurrentGameData().Data, PlayerId, MessageManager.Instance);
            def.Resolve();
        }

        public string MessageAsString()
        {
            var game = GameHolder.Instance.GetCurrentGameData().Data;

            return string.Format(
                ScriptLocalization.Get("DisplayPassCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction));
        }
    }
}
