/*
 * Lets a player pick a field for the mermaid city connection, either through the AI on a worker
 * thread or by tapping a highlighted field on the map. For a local player, a tap locks selection,
 * zooms to the field and opens a confirm view. Confirm returns to the overview and sends the field
 * id through RequestCompleteChooseInteger. Reject returns to the overview, clears the lock and
 * hands this same instance back to MessageManager.TryInteraction. The promise returned by Execute
 * resolves as soon as the UI or the AI job is set up, not when the player has chosen. A static
 * flag can skip one execution entirely.
 */
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Actions;
using Promises;
using System;
using _GarvoVoLibs;
using Assets.Scripts.AIBehaveRuntime;
using garvoVo.Logic.RENRATRO.AI;
using UnityEngine;

namespace Assets.Scripts.Commands
{
    public class InteractionMermaidCityConnectionActionCommand : ICommand
    {
        /// <summary>
        /// The field chosen by the last accepted tap. The confirm callback reads it when it runs.
        /// </summary>
        private int selectedFieldId;
        /// <summary>
        /// Click guard. It is set by the first tap, and only the reject path clears it, so further
        /// taps are ignored while the confirm view is open.
        /// </summary>
        private bool alreadyselected;

        public InteractionMermaidCityConnectionActionCommand(Guid activeplayerId)
        {
            ActiveplayerId = activeplayerId;
        }


        /// <summary>
        /// One-shot skip flag shared by all instances. When it is true, the next execution clears
        /// it and resolves without doing anything.
        /// </summary>
        public static bool DoInOne= false;

        private Guid ActiveplayerId { get; set; }

        #region Implementation of ICommand

        public Promises.Promise<Exception> Execute()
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
            if (DoInOne)
            {
                DoInOne = false;
                def.Resolve();
                return;
            }

            GameData<Game, Player, Statistics> gameData = GameHolder.Instance.GetCurrentGameData();

            // The touch camera is fetched before the branch split. The local branch turns it off
            // while confirming and back on after either choice.
            var camcomponent = Camera.main.GetComponent<BitBenderGames.MobileTouchCamera>();

            if (gameData.AiPlayers.Contains(ActiveplayerId) || AIHolder.Instance.AlwaysAI && gameData.LocalPlayers.Contains(ActiveplayerId))
            {
                int playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(ActiveplayerId);

                System.Threading.ThreadPool.QueueUserWorkItem
                    (x =>
                     {
                         try
                         {
                             // The worker reads the current game data when it runs. Exceptions are
                             // only logged, since the promise has already been resolved.
                             AIHolder.Instance.SelectedAI(playernumber).AI.MermaidCityConnection(
                                 GameHolder.Instance.GetCurrentGameData().Data,
                                 GameHolder.Instance.GetCurrentGameData().Data.Players[ActiveplayerId],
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
            else if (gameData.LocalPlayers.Contains(ActiveplayerId))
            {
                MainGameScreenManager.Instance.UpdateHUDInfos();
                Player player = gameData.Data.Players[ActiveplayerId];

                // Confirm plays the exit transition, waits for the camera to reach the overview,
                // re-enables touch, and only then sends the choice.
                Action confirmAction = () =>
                                       {
                                           TransitionQueueManager.Instance.Play("ExitAllPlayerScreens", () =>
                                           {
                                               MapGOManager.Instance.GoToOverview().Done(() =>
                                               {
                                                   camcomponent.enabled = true;
                                                   MessageManager.Instance.RequestCompleteChooseInteger(selectedFieldId, player.Id);
                                               });
                                           });
                                       };


                // Reject follows the same return path, but clears the click guard and passes this
                // instance back to TryInteraction instead of sending a choice. The instance
                // fields, including the static DoInOne, keep their values across that call.
                Action rejectAction = () =>
                                      {
                                          TransitionQueueManager.Instance.Play("ExitAllPlayerScreens", () =>
                                          {
                                              MapGOManager.Instance.GoToOverview().Done(() =>
                                              {
                                                  camcomponent.enabled = true;
                                                  alreadyselected = false;
                                                  MessageManager.Instance.TryInteraction(this);
                                              });
                                          });
                                      };

                Action<int> onclickAction = (int fieldId) =>
                                            {
                                                // Repeated taps return here until reject resets the
                                                // guard, so one tap leads to at most one confirm
                                                // view.
                                                if (alreadyselected)
                                                {
                                                    return;
                                                }
                                                alreadyselected = true;
                                                selectedFieldId = fieldId;
                                                MapGOManager.Instance.AnimateField(selectedFieldId);
                                                MapGOManager.Instance.GoToField(selectedFieldId).Done(() =>
                                                {
                                                    // Touch is disabled only after GoToField completes,
                                                    // so the camera movement finishes before the confirm
                                                    // screen appears.
                                                    camcomponent.enabled = false;

                                                    TransitionQueueManager.Instance.Play("EnterPlayerScreenConfirm");
                                                    // The confirm view is given empty title and
                                                    // description strings.
                                                    ConfirmViewManager.Instance.Init(confirmAction, rejectAction, "", "");

                                                });
                                            };

                // Only the fields returned by GetMermaidRiverConnectionFields (called with false)
                // are focused and clickable.
                MapGOManager.Instance.FocusFields(MapController.GetMermaidRiverConnectionFields(gameData.Data, player, false), onclickAction);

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
            // Unlike some other commands, the faction enum name is used directly as the
            // localization key, with no "FactionName" prefix.
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionMermaidCityConnectionActionCommand"),
                I2.Loc.ScriptLocalization.Get(gameData.Players[ActiveplayerId].Faction.ToString()));
        }

        #endregion
    }
}
