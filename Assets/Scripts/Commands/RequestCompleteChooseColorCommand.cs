/*
 * Commits a player's chosen field color. For a player on this device in a non-local game, the
 * color is queued as a signal for the server. It is then displayed through
 * DisplayCompleteChooseColor in every case.
 */
using System;
using Promises;
using garvoVo.BaseLogic;
using garvoVo.Logic.RENRATRO.Messages.Signals;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace Assets.Scripts.Commands
{
    public class RequestCompleteChooseColorCommand : ICommand
    {
        /// <summary>
        /// GameId is captured when the command is constructed, because it is set in this
        /// initializer.
        /// </summary>
        private RequestCompleteChooseColorSignal signal = new RequestCompleteChooseColorSignal()
        {        
            GameId = GameHolder.Instance.CurrentGameGuid
        };


        public RequestCompleteChooseColorCommand(FieldColor fieldColor, Guid playerId)
        {
            FieldColor = fieldColor;
            signal.FieldColor = fieldColor;
            PlayerId = playerId;
        }

        private FieldColor FieldColor { get; set; }

        private Guid PlayerId { get; set; }

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                var gameData = GameHolder.Instance.GetCurrentGameData();
                // In a local game, or for a player on another device, nothing is queued and only
                // the display runs.
                if (!gameData.IsLocal && gameData.LocalPlayers.Contains(PlayerId))
                { 
                    MessageManager.Instance.QueuedServerMessages.Add(signal);
                }
                // The promise is already resolved before the display step.
                def.Resolve();

                MessageManager.Instance.DisplayCompleteChooseColor(FieldColor, PlayerId, false);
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
