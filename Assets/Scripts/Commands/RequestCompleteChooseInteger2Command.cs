/*
 * Commits a choice made of two integers. For a player on this device in a non-local game, both
 * values are queued for the server in one signal. DisplayCompleteChooseInteger2 then shows them in
 * every case.
 */
using System;
using Promises;
using garvoVo.BaseLogic;
using garvoVo.Logic.RENRATRO.Messages.Signals;

namespace Assets.Scripts.Commands
{
    public class RequestCompleteChooseInteger2Command : ICommand
    {
        /// <summary>
        /// GameId is read from GameHolder when this command is constructed.
        /// </summary>
        private RequestCompleteChooseInteger2Signal signal = new RequestCompleteChooseInteger2Signal()
        {        
            GameId = GameHolder.Instance.CurrentGameGuid
        };


        public RequestCompleteChooseInteger2Command(int chosenInteger1, int chosenInteger2, Guid playerId)
        {
            // Each value is stored twice: once in the property for the display call, and once in
            // the signal for the server.
            ChosenInteger1 = chosenInteger1;
            signal.ChosenInteger1 = chosenInteger1;
            ChosenInteger2 = chosenInteger2;
            signal.ChosenInteger2 = chosenInteger2;
            PlayerId = playerId;
        }

        private int ChosenInteger1 { get; set; }

        private int ChosenInteger2 { get; set; }

        private Guid PlayerId { get; set; }

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                var gameData = GameHolder.Instance.GetCurrentGameData();
                // Nothing is sent in a local game or for a player on another device.
                if (!gameData.IsLocal && gameData.LocalPlayers.Contains(PlayerId))
                { 
                    MessageManager.Instance.QueuedServerMessages.Add(signal);
                }
                def.Resolve();

                // The values are passed in the same order as the constructor arguments.
                MessageManager.Instance.DisplayCompleteChooseInteger2(ChosenInteger1, ChosenInteger2, PlayerId, false);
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
