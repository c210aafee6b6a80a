/*
 * Commits a player's chosen resource. For a player on this device in a non-local game, the choice
 * is queued as a server signal. DisplayCompleteChooseRessource then shows it whether or not it was
 * queued.
 */
using System;
using Promises;
using garvoVo.BaseLogic;
using garvoVo.Logic.RENRATRO.Messages.Signals;
using garvoVo.Logic.RENRATRO.Model;

namespace Assets.Scripts.Commands
{
    public class RequestCompleteChooseRessourceCommand : ICommand
    {
        /// <summary>
        /// The signal's GameId is taken from the current game at construction time.
        /// </summary>
        private RequestCompleteChooseRessourceSignal signal = new RequestCompleteChooseRessourceSignal()
        {        
            GameId = GameHolder.Instance.CurrentGameGuid
        };


        public RequestCompleteChooseRessourceCommand(RessourceType chosenRessource, Guid playerId)
        {
            ChosenRessource = chosenRessource;
            // The resource is stored both in the signal and in the property used for the display.
            signal.ChosenRessource = chosenRessource;
            PlayerId = playerId;
        }

        private RessourceType ChosenRessource { get; set; }

        private Guid PlayerId { get; set; }

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                var gameData = GameHolder.Instance.GetCurrentGameData();
                // Queuing happens only in a non-local game and only for a player on this device.
                if (!gameData.IsLocal && gameData.LocalPlayers.Contains(PlayerId))
                { 
                    MessageManager.Instance.QueuedServerMessages.Add(signal);
                }
                // This resolves before the display call.
                def.Resolve();

                MessageManager.Instance.DisplayCompleteChooseRessource(ChosenRessource, PlayerId, false);
            }
            catch (Exception exc)
            {
                def.Reject(exc);
            }
            return def.Promise();
        }

        public string MessageAsString()
        {
            // This command has no message text.
            return String.Empty;
        }
    }
}
