/*
 * Commits a player's faction choice. For a player on this device in a non-local game, the faction
 * is queued as a signal for the server. Afterwards it is always displayed through
 * DisplayCompleteChooseFaction.
 */
using System;
using Promises;
using garvoVo.BaseLogic;
using garvoVo.Logic.RENRATRO.Messages.Signals;
using garvoVo.Logic.RENRATRO.Model;

namespace Assets.Scripts.Commands
{
    public class RequestCompleteChooseFactionCommand : ICommand
    {
        /// <summary>
        /// The signal takes the current game id when the command is created, not when Execute runs.
        /// </summary>
        private RequestCompleteChooseFactionSignal signal = new RequestCompleteChooseFactionSignal()
        {        
            GameId = GameHolder.Instance.CurrentGameGuid
        };


        public RequestCompleteChooseFactionCommand(FactionType factionType, Guid playerId)
        {
            FactionType = factionType;
            signal.FactionType = factionType;
            PlayerId = playerId;
        }

        private FactionType FactionType { get; set; }

        private Guid PlayerId { get; set; }

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                var gameData = GameHolder.Instance.GetCurrentGameData();
                // Queuing requires both a non-local game and a player on this device. Otherwise
                // the choice is only displayed.
                if (!gameData.IsLocal && gameData.LocalPlayers.Contains(PlayerId))
                { 
                    MessageManager.Instance.QueuedServerMessages.Add(signal);
                }
                // Resolving happens before the display call.
                def.Resolve();

                MessageManager.Instance.DisplayCompleteChooseFaction(FactionType, PlayerId, false);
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
