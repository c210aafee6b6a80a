/*
 * Requests an exchange action by its index. For a player on this device in a non-local game, the
 * request is queued for the server. It is then displayed through DisplayExchangeAction.
 */
using System;
using Promises;
using garvoVo.BaseLogic;
using garvoVo.Logic.RENRATRO.Messages.Signals;

namespace Assets.Scripts.Commands {
	public class RequestExchangeActionCommand : ICommand {
		/// <summary>
		/// Only GameId and ActionIndex are set on the signal. The player id is used just for the
		/// local check and the display.
		/// </summary>
		private RequestExchangeActionSignal signal = new RequestExchangeActionSignal()
		{        
			GameId = GameHolder.Instance.CurrentGameGuid
		};


		public RequestExchangeActionCommand(Guid playerId, int actionIndex)
		{
			PlayerId = playerId;
			ActionIndex = actionIndex;
			signal.ActionIndex = actionIndex;
		}

		private Guid PlayerId { get; set; }

		private int ActionIndex { get; set; }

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
				// The promise resolves before the display call.
				def.Resolve();

				MessageManager.Instance.DisplayExchangeAction(PlayerId, ActionIndex, false);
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
