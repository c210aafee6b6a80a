/*
 * Asks one player to pick a map field for a terraform action and, for plain Terraform actions, a
 * target color. Execute runs DoExecute inside a deferred that resolves once the request has been
 * started, not when the player answers, and rejects it if DoExecute throws. AI players, and local
 * players when AlwaysAI is set, choose on a thread-pool worker. Local human players get a prompt,
 * highlighted fields, a camera zoom onto their pick and a terraform screen. Rejecting on that
 * screen clears the pick and resubmits this same command through the message manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;
using Promises;
using _GarvoVoLibs;
using I2.Loc;
using BitBenderGames;
using Assets.Scripts.AIBehaveRuntime;

namespace Assets.Scripts.Commands
{
	/// <summary>
	/// Command that prompts the Player to select a field for terraforming.
	/// </summary>
	public class InteractionChooseTerraformFieldCommand : ICommand
	{
		/// <summary>
		/// Id from the last field click, used as an index into both MapFields and FieldsAsList and
		/// sent by confirmAction as the chosen integer.
		/// </summary>
		private int selectedFieldId;

		/// <summary>
		/// Blocks further clicks while the zoom and screen for the first pick run; only
		/// rejectAction clears it, so after a confirm this instance ignores clicks.
		/// </summary>
		private bool alreadyselected;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="playerId">The Player to prompt.</param>
		public InteractionChooseTerraformFieldCommand(Guid playerId, bool endOfRound)
		{
			PlayerId = playerId;
			EndOfRound = endOfRound;
		}



		private Guid PlayerId
		{
			get;
			set;
		}

		private bool EndOfRound
		{
			get;
			set;
		}

		/// <summary>
		/// One-shot skip flag shared by every instance: when true, the next local human execution
		/// clears it and resolves without prompting or highlighting anything.
		/// </summary>
		public static bool doInOne = false;
		private void DoExecute(Deferred<Exception> def)
		{
			var game = GameHolder.Instance.GetCurrentGameData();
			if (game.AiPlayers.Contains(PlayerId) || (AIHolder.Instance.AlwaysAI && game.LocalPlayers.Contains(PlayerId)))
			{
				// The player's position in the sorted id list picks which AI answers; it is
				// computed here on the calling thread before the work is queued.
				int playernumber = game.Data.PlayerGuidsSorted.IndexOf(PlayerId);
				// The worker reads the game data again and answers through MessageManager; its
				// exceptions are only logged, and def resolves right away without waiting for it.
				ThreadPool.QueueUserWorkItem(o =>
					{
						try
						{
							AIHolder.Instance.SelectedAI(playernumber).AI.ChooseTerraformField(GameHolder.Instance.GetCurrentGameData().Data, GameHolder.Instance.GetCurrentGameData().Data.Players[PlayerId], MessageManager.Instance, EndOfRound);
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
				if(doInOne){
					doInOne = false;
					def.Resolve ();
					return;
				}
				MainGameScreenManager.Instance.UpdateHUDInfos();
				PrompterManager.Instance.Show(ScriptLocalization.Get("InteractionChooseTerraformField"));
				var camcomponent = Camera.main.GetComponent<MobileTouchCamera>();
				var player = game.Data.Players[PlayerId];
				// Runs after the screens close and the map returns to overview: it re-enables the
				// camera and sends the field id, then the color only while the pending action is
				// still a Terraform action, so TerraformToColor sends the id alone.
				Action<FieldColor> confirmAction = delegate(FieldColor color)
				{
					zfTransitionQueueManager.Instance.Play("ExitAllPlayerScreens", delegate { 
					MapGOManager.Instance.GoToOverview().Done(delegate{
							camcomponent.enabled = true;
					MessageManager.Instance.RequestCompleteChooseInteger(this.selectedFieldId, player.Id); 
					if (game.Data.RoundDescription.ActionToComplete != null && game.Data.RoundDescription.ActionToComplete.Type == ActionType.Terraform)
						MessageManager.Instance.RequestCompleteChooseColor(color, player.Id); 
						});
					});
				};
				// Cancelling clears the click guard and queues this command again, so the player
				// picks a field anew.
				Action rejectAction = () => 
				{ 
					zfTransitionQueueManager.Instance.Play("ExitAllPlayerScreens", 
					delegate { 
						MapGOManager.Instance.GoToOverview().Done(delegate {
							camcomponent.enabled = true;
							alreadyselected = false;
							MessageManager.Instance.TryInteraction(this); 
						}); 
					});
				};

				// Handles a click on a highlighted field: it marks the field, pans the camera to
				// it, zooms in and then opens the terraform screen.
				Action<int> chooseField = delegate(int fieldId)
				{
					if (alreadyselected)
						return;

					alreadyselected = true;
					selectedFieldId = fieldId;
					MapGOManager.Instance.AnimateField(selectedFieldId);

					// Keeps the camera's own z so that only x and y move toward the field.
					var position = new Vector3(MapGOManager.Instance.MapFields[this.selectedFieldId].transform.position.x, MapGOManager.Instance.MapFields[this.selectedFieldId].transform.position.y, Camera.main.transform.position.z);
					Go.to(Camera.main.transform, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig().position(position, false));
					// Zooms to half a unit above the minimum zoom; touch control is turned off on
					// completion so the map stays still while the screen is open.
					Go.to(camcomponent, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig()
                       .floatProp("CamZoom", camcomponent.CamZoomMin + 0.5f, false)
                       .onComplete(delegate(AbstractGoTween tween)
					{
						camcomponent.enabled = false;
						zfTransitionQueueManager.Instance.Play("EnterPlayerScreenTerraform");

						// Casts the pending action to one of two types; any other type fails the
						// cast inside this tween callback.
						if (game.Data.RoundDescription.ActionToComplete.Type == ActionType.Terraform)
                        {
							var actionToComplete = (TerraformAction)game.Data.RoundDescription.ActionToComplete;
							TerraformViewManager.Instance.Init(player, game.Data.Map.FieldsAsList[selectedFieldId].Color, confirmAction, rejectAction, actionToComplete);
						}
						else
                        {
							var actionToComplete = (TerraformToColorAction)game.Data.RoundDescription.ActionToComplete;
							TerraformViewManager.Instance.Init(player, game.Data.Map.FieldsAsList[selectedFieldId].Color, confirmAction, rejectAction, actionToComplete);
						}
				       }));
				};

				// Selects the fields to highlight; plain Terraform actions are capped by their
				// free amount.
				if (game.Data.RoundDescription.ActionToComplete.Type == ActionType.Terraform)
				{
					var actionToComplete = (TerraformAction)game.Data.RoundDescription.ActionToComplete;
					MapGOManager.Instance.FocusTerraformableFields(player, chooseField, actionToComplete.FreeAmount, EndOfRound);
				}
				else
				{
					// Nomads may pick any unowned, non-river neighbour of a field they own; a
					// field bordering several owned fields is added only once.
					if(player.Faction == FactionType.Nomads){
						var fieldslist = new List<int>();

						foreach(int fieldid in player.OwnedFields){
							var field = game.Data.Map.FieldsAsList[fieldid];
							foreach(int neighborId in field.NeighborIds){
								var neighbor = game.Data.Map.FieldsAsList[neighborId];
								if(neighbor.Color != FieldColor.River && neighbor.Owner == System.Guid.Empty){
									if(!fieldslist.Contains(neighbor.Id))
										fieldslist.Add(neighbor.Id);
								}

							}
						}
						MapGOManager.Instance.FocusFields(fieldslist, chooseField);
					}else{
						var actionToComplete = (TerraformToColorAction)game.Data.RoundDescription.ActionToComplete;
						// Giants need max(0, 2 - FreeShovels) affordable shovels, e.g. 1 free
						// shovel needs 1 more; if they can't pay, the range is limited to the free
						// shovels, otherwise int.MaxValue removes the cap.
						if(player.Faction == FactionType.Giants && !PreconditionController.EvaluateCanAffordShovelPrecondition(new garvoVo.Logic.RENRATRO.Model.Preconditions.CanAffordShovelOrHousePrecondition(){Amount = Math.Max(0,2 - actionToComplete.FreeShovels)},game.Data,player)){
							MapGOManager.Instance.FocusTerraformableFields(player, chooseField, actionToComplete.FreeShovels, EndOfRound);
						}else{
							MapGOManager.Instance.FocusTerraformableFields(player, chooseField, int.MaxValue, EndOfRound);
						}
					}
				}
				// Resolves once the fields are highlighted; the rest of the choice happens in the
				// callbacks above.
				def.Resolve();
			}
			else
				def.Resolve();
		}

		/// <summary>
		/// Design this command's output in a human-readable manner.
		/// </summary>
		/// <returns>The design, or message, for this InteractionChooseTerraformFieldCommand.</returns>
		public String MessageAsString()
		{
			var game = GameHolder.Instance.GetCurrentGameData().Data;
			// The faction name key is built from the prefix "FactionName" plus the enum name.
			return string.Format(ScriptLocalization.Get("InteractionChooseTerraformFieldCommand"), ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction));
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
