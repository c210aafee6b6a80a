/*
 * Records a player passing. For a player on this device in a non-local game, a pass signal is
 * queued for the server. DisplayPass then shows the pass in every case.
 */
using System;
using Promises;
using garvoVo.BaseLogic;
using garvoVo.Logic.RENRATRO.Messages.Signals;

namespace Assets.Scripts.Commands
{
    public class RequestPassCommand : ICommand
    {
        /// <summary>
        /// The signal holds only the game id, captured at construction. The player id is used only
        /// for the local-player check and the display.
        /// </summary>
        private RequestPassSignal signal = new RequestPassSignal()
        {        
            GameId = GameHolder.Instance.CurrentGameGuid
        };

        public RequestPassCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

        private Guid PlayerId { get; set; }

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                var gameData = GameHolder.Instance.GetCurrentGameData();
                // In a local game, or for a player on another device, nothing is sent.
                if (!gameData.IsLocal && gameData.LocalPlayers.Contains(PlayerId))
                { 
                    MessageManager.Instance.QueuedServerMessages.Add(signal);
                }
                // The promise resolves before the display call.
                def.Resolve();

                MessageManager.Instance.DisplayPass(PlayerId, false);
            }
            catch (Exception exc)
            {
                def.Reject(exc);
            }
            return def.Promise();
        }

        public string MessageAsString()
        {
            return String.Empty;
        }
    }
}
