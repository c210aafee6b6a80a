/*
 * Forwards a player's chosen exchange action to the game logic and logs it. DoExecute passes the
 * current game data, player, action index and the MessageManager to
 * GameLogicController.RequestExchangeAction, then resolves the promise as soon as that call
 * returns.
 */
using UnityEngine;

using System;

using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Controller;
using I2.Loc;

namespace Assets.Scripts.Commands
{
    public class DisplayExchangeActionCommand : ICommand
    {
        public DisplayExchangeActionCommand(Guid playerId, int actionIndex)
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

        private void DoExecute(Promises.Deferred<Exception> def)
        {
            GameLogicController.RequestExchangeAction(GameHolder.Instance.GetCurrentGameData().Data, PlayerId, ActionIndex, MessageManager.Instance);
            def.Resolve();
        }

        public string MessageAsString()
        {
            var game = GameHolder.Instance.GetCurrentGameData().Data;

            // {0} is the player's localized faction name and {1} the raw ActionIndex number, so
            // index 2 prints as 2.
            return string.Format(
                ScriptLocalization.Get("DisplayExchangeActionCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction),
                ActionIndex);
        }
    }
}
