/*
 * Commits a player's boolean choice. If the game is not local and the player is on this device,
 * the choice is queued as a signal for the server. In all cases it is then displayed through
 * DisplayCompleteChooseBoolean.
 */
using System;
using Promises;
using garvoVo.BaseLogic;
using garvoVo.Logic.RENRATRO.Messages.Signals;

namespace Assets.Scripts.Commands
{
    public class RequestCompleteChooseBooleanCommand : ICommand
    {
        /// <summary>
        /// Because this is a field initializer, GameId is the current game at construction time,
        /// not at execution.
        /// </summary>
        private RequestCompleteChooseBooleanSignal signal = new RequestCompleteChooseBooleanSignal()
        {        
            GameId = GameHolder.Instance.CurrentGameGuid
        };


        public RequestCompleteChooseBooleanCommand(bool boolean, Guid playerId)
        {
            Boolean = boolean;
            signal.Boolean = boolean;
            PlayerId = playerId;
        }

        private bool Boolean { get; set; }

        private Guid PlayerId { get; set; }

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                var gameData = GameHolder.Instance.GetCurrentGameData();
                if (!gameData.IsLocal && gameData.LocalPlayers.Contains(PlayerId))
                { 
                    MessageManager.Instance.QueuedServerMessages.Add(signal);
                }
                // The promise resolves before the display call runs.
                def.Resolve();

                MessageManager.Instance.DisplayCompleteChooseBoolean(Boolean, PlayerId, false);
            }
            catch (Exception exc)
            {
                def.Reject(exc);
            }
            return def.Promise();
        }

        public string MessageAsString()
        {
            // This command produces no message text.
            return String.Empty;
        }
    }
}
