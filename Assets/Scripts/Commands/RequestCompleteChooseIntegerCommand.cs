/*
 * Commits a single integer choice, such as a field id. For a player on this device in a non-local
 * game, the choice is queued for the server. It is then displayed through
 * DisplayCompleteChooseInteger.
 */
using System;
using Promises;
using garvoVo.BaseLogic;
using garvoVo.Logic.RENRATRO.Messages.Signals;

namespace Assets.Scripts.Commands
{
    public class RequestCompleteChooseIntegerCommand : ICommand
    {
        /// <summary>
        /// GameId is fixed when the command is constructed.
        /// </summary>
        private RequestCompleteChooseIntegerSignal signal = new RequestCompleteChooseIntegerSignal()
        {        
            GameId = GameHolder.Instance.CurrentGameGuid
        };


        public RequestCompleteChooseIntegerCommand(int id, Guid playerId)
        {
            Id = id;
            signal.Id = id;
            PlayerId = playerId;
        }

        private int Id { get; set; }

        private Guid PlayerId { get; set; }

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                var gameData = GameHolder.Instance.GetCurrentGameData();
                // If there is no current game, this check is false rather than throwing. Queuing
                // is then skipped, but the display still runs.
                if (gameData != null && !gameData.IsLocal && gameData.LocalPlayers.Contains(PlayerId))
                { 
                    MessageManager.Instance.QueuedServerMessages.Add(signal);
                }
                // The promise resolves before the display step.
                def.Resolve();

                MessageManager.Instance.DisplayCompleteChooseInteger(Id, PlayerId, false);
            }
            catch (Exception exc)
            {
                def.Reject(exc);
            }
            return def.Promise();
        }

        public string MessageAsString()
        {
            // No message text is produced.
            return String.Empty;
        }
    }
}
