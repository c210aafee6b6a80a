/*
 * Asks one player to choose a color on the terraform screen and sends the choice as a color
 * completion. Execute wraps DoExecute in a deferred that resolves once the request is started and
 * rejects it if DoExecute throws. AI players, and local players when AlwaysAI is set, answer on a
 * thread-pool worker whose errors are only logged. Local human players get a prompt and the color
 * screen. Cancelling returns to the map overview and resubmits this same command.
 */
using System;
using System.Threading;
using UnityEngine;
using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using Promises;
using _GarvoVoLibs;
using I2.Loc;
using BitBenderGames;
using Assets.Scripts.AIBehaveRuntime;

namespace Assets.Scripts.Commands
{
	/// <summary>
	/// Command that prompts the Player to choose a faction color.
	/// </summary>
	public class InteractionChooseVulcanColorCommand : ICommand
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="playerId">The Player to prompt.</param>
		public InteractionChooseVulcanColorCommand(Guid playerId)
		{
			PlayerId = playerId;
		}

		private Guid PlayerId
		{
			get;
			set;
		}

		private void DoExecute(Deferred<Exception> def)
		{
			var game = GameHolder.Instance.GetCurrentGameData();
			if (game.AiPlayers.Contains(PlayerId) || (AIHolder.Instance.AlwaysAI && game.LocalPlayers.Contains(PlayerId)))
			{
				int playernumber = game.Data.PlayerGuidsSorted.IndexOf(PlayerId);

				// The AI is picked by the player's index in the sorted id list, and def resolves
				// without waiting for its answer.
				ThreadPool.QueueUserWorkItem(o =>
					{
						try
						{
							AIHolder.Instance.SelectedAI(playernumber).AI.ChooseVulcanColor(GameHolder.Instance.GetCurrentGameData().Data, GameHolder.Instance.GetCurrentGameData().Data.Players[PlayerId], MessageManager.Instance);
						}
						catch(Exception ex)
						{
							Db.LogException(ex.Message, ex);
						}
					});
				def.Resolve();
			}
			else if (game.LocalPlayers.Contains(PlayerId))
			{
				PrompterManager.Instance.Show(ScriptLocalization.Get("InteractionChooseVulcanColor"));
				var camcomponent = Camera.main.GetComponent<MobileTouchCamera>();
				var player = game.Data.Players[PlayerId];
				// Closes the screens and returns to overview before re-enabling the camera and
				// sending the color, so the request goes out only after the map view is restored.
				Action<FieldColor> confirmAction = delegate(FieldColor color)
				{zfTransitionQueueManager.Instance.Play("ExitAllPlayerScreens", delegate { MapGOManager.Instance.GoToOverview().Done(delegate{
							camcomponent.enabled = true;
						MessageManager.Instance.RequestCompleteChooseColor(color, player.Id); }); });
				};
				// Restores the map, then queues this command again so the prompt reappears.
				Action rejectAction = () => { zfTransitionQueueManager.Instance.Play("ExitAllPlayerScreens", delegate { MapGOManager.Instance.GoToOverview().Done(delegate {
							camcomponent.enabled = true;
							MessageManager.Instance.TryInteraction(this); }); });
				};
				// Touch control stays off while the color screen is open; both actions turn it
				// back on.
				camcomponent.enabled = false;
				zfTransitionQueueManager.Instance.Play("EnterPlayerScreenTerraform", 
					() => PlayersManager.Instance.MapCover.StartTransition(
						"Enter"));				
				// The reserved colors from the game data are handed to the color screen along with
				// the player.
				TerraformViewManager.Instance.InitChooseFactionColor(player, confirmAction, rejectAction, game.Data.ReservedColors);
				def.Resolve();
			}
			else
				def.Resolve();
		}

		public String MessageAsString()
		{
			var game = GameHolder.Instance.GetCurrentGameData().Data;
			// Uses the faction enum name itself as the localization key, with no prefix.
			return string.Format(ScriptLocalization.Get("InteractionChooseVulcanColorCommand"), ScriptLocalization.Get(game.Players[PlayerId].Faction.ToString()));
		}

		public Promise<Exception> Execute()
		{
			Deferred<Exception> def = new Deferred<Exception>();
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
	}
}
