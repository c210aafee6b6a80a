/*
 * Has a player place a bridge by choosing two map fields, either through the AI on a worker thread
 * or by tapping twice on the map. The first tap stores one field and refocuses the bridge
 * candidates relative to it. The second tap stores the other field and opens a confirm view
 * showing the action cost. Confirm sends both ids through RequestCompleteChooseInteger2. Reject
 * hands this instance back to MessageManager.TryInteraction. In every branch the promise resolves
 * as soon as setup is done.
 */
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using System;
using Promises;
using garvoVo.Logic.RENRATRO.Map;
using garvoVo.Logic.RENRATRO.Model.Actions;
using _GarvoVoLibs;
using Assets.Scripts.AIBehaveRuntime;
using garvoVo.Logic.RENRATRO.AI;
using UnityEngine;

namespace Assets.Scripts.Commands
{
	public class InteractionPlaceBridgeCommand : ICommand
	{
		public InteractionPlaceBridgeCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

		private Guid PlayerId { get; set; }

		/// <summary>
		/// The first field, set by the first tap. It also serves as the anchor when the candidates
		/// are refocused for the second tap.
		/// </summary>
		private int selectedFieldId1;

		/// <summary>
		/// The second field, set by the second tap. Both ids are read only when confirm runs.
		/// </summary>
		private int selectedFieldId2;

        #region Implementation of ICommand

        public Promise<Exception> Execute()
        {
            Deferred<Exception> deferred = new Deferred<Exception>();
            try
            {
                DoExecute(deferred);
            }
            catch (Exception ex)
            {
                deferred.Reject(ex);
            }
            return deferred.Promise();
        }
			
		private void DoExecute(Deferred<Exception> def)
        {
			GameData<Game, Player, Statistics> game = GameHolder.Instance.GetCurrentGameData();

			if ((game.AiPlayers.Contains(PlayerId)) || (AIHolder.Instance.AlwaysAI && game.LocalPlayers.Contains(PlayerId)))
            {
                int playernumber = game.Data.PlayerGuidsSorted.IndexOf(PlayerId);

                System.Threading.ThreadPool.QueueUserWorkItem
                (x =>
                {
                    try
                    {
                        AIHolder.Instance.SelectedAI(playernumber).AI.PlaceBridge(
                                GameHolder.Instance.GetCurrentGameData().Data,
                                GameHolder.Instance.GetCurrentGameData().Data.Players[PlayerId],
                                MessageManager.Instance);
                    }
                    catch (Exception er)
                    {
                        Db.LogException(er.Message, er);
                    }
                }
               );

                def.Resolve();
            }
            else if (game.LocalPlayers.Contains(PlayerId))
            {
                //Indicate player, to do something
                PrompterManager.Instance.Show(I2.Loc.ScriptLocalization.Get("InteractionPlaceBridge"));

                var camcomponent = Camera.main.GetComponent<BitBenderGames.MobileTouchCamera>();

                var player = game.Data.Players[PlayerId];

                // Confirm waits for the exit transition and the move to the overview, re-enables
                // touch, and then sends both field ids.
                Action confirmAction = () =>
                {
                    TransitionQueueManager.Instance.Play("ExitAllPlayerScreens", () =>
                    {
                        MapGOManager.Instance.GoToOverview().Done(() =>
                        {
                            camcomponent.enabled = true;
                            MessageManager.Instance.RequestCompleteChooseInteger2(selectedFieldId1, selectedFieldId2, player.Id);
                        });
                    });
                };

                // Reject does not clear the stored field ids. The next selection overwrites them.
                Action rejectAction = () =>
                {
                    TransitionQueueManager.Instance.Play("ExitAllPlayerScreens", () =>
                    {
                        MapGOManager.Instance.GoToOverview().Done(() =>
                        {
                            camcomponent.enabled = true;
                            MessageManager.Instance.TryInteraction(this);
                        });
                    });
                };

                // This is declared before onclickAction because that lambda captures it, and C#
                // requires a local to be assigned before a lambda can use it.
                Action<int> onclickAction2 = (fieldId) =>
                {
                    // All focus is cleared so no further map taps register while the confirm view
                    // is open.
                    MapGOManager.Instance.RemoveAllFocus();

                    selectedFieldId2 = fieldId;

                    camcomponent.enabled = false;
                    // The cost shown comes from RoundDescription.ActionToComplete.PaymentDict.
                    // Here the view is set up before the enter transition plays.
                    ConfirmViewManager.Instance.Init(confirmAction, rejectAction, I2.Loc.ScriptLocalization.Get("InteractionPlaceBridge3"), 
						CostStringCreator.Instance.CreateCostString(game.Data.RoundDescription.ActionToComplete.PaymentDict));

                    TransitionQueueManager.Instance.Play("EnterPlayerScreenConfirm");
                };

                Action<int> onclickAction = (fieldId) =>
                {
                    PrompterManager.Instance.Show(I2.Loc.ScriptLocalization.Get("InteractionPlaceBridge2"));

                    selectedFieldId1 = fieldId;

                    // The candidates are refocused around the first field, and the handler is
                    // switched to the second-step action.
                    MapGOManager.Instance.FocusBridgeFields(player, onclickAction2, selectedFieldId1);
                };

                // -1 is passed as the anchor for the first step, when no field has been chosen
                // yet.
                MapGOManager.Instance.FocusBridgeFields(player, onclickAction, -1);

                def.Resolve();
            }
            else
            {
                def.Resolve();
            }
        }

        public string MessageAsString()
        {
            var gameData = GameHolder.Instance.GetCurrentGameData().Data;
            // The faction enum name is used directly as the localization key.
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionPlaceBridgeCommand"),
                I2.Loc.ScriptLocalization.Get(gameData.Players[PlayerId].Faction.ToString()));
        }

        #endregion
    }
}
