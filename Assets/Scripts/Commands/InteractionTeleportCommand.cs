/*
 * Carries out a teleport interaction in one of two ways. For an AI-controlled player, the AI's
 * Teleport runs on a thread-pool worker. For a local human player, the player picks a target field
 * on the map and confirms it. FocusTeleportableFields calls fieldAction when a field is picked.
 * fieldAction moves the camera to that field and opens a confirm view that shows the combined
 * cost. Confirming sends the field id as an integer choice. Rejecting re-submits this same command
 * so the player can pick again. The promise resolves as soon as the flow is set up, not when the
 * choice is made.
 */
using garvoVo.BaseLogic;
using Promises;
using garvoVo.Logic.RENRATRO.Messages.Signals;
using System;
using garvoVo.Logic.RENRATRO.Model;
using System.Linq;
using System.Collections.Generic;
using BitBenderGames;
using garvoVo.Logic.RENRATRO.AI;
using Assets.Scripts.AIBehaveRuntime;
using System.Threading;
using UnityEngine;

namespace Assets.Scripts.Commands
{
    public class InteractionTeleportCommand : ICommand
    {
        /// <summary>
        /// Set in fieldAction and read later by confirmAction when the choice is sent.
        /// </summary>
        private int selectedFieldId;
        /// <summary>
        /// Set by the first field pick so that later taps are ignored while the confirm view is
        /// open. rejectAction clears it.
        /// </summary>
        private bool alreadyselected;

        public InteractionTeleportCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

        private Guid PlayerId { get; set; }

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                DoExecute(def);
            }
            catch (Exception exc)
            {
                def.Reject(exc);
            }
            return def.Promise();
        }

        private void DoExecute(Deferred<Exception> def)
        {
            var gameData = GameHolder.Instance.GetCurrentGameData();
            // AlwaysAI only affects local players, because && binds before ||.
            if (gameData.AiPlayers.Contains(PlayerId) || AIHolder.Instance.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId))
            {
                var playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
                ThreadPool.QueueUserWorkItem((o) =>
                {
                    try
                    {
                        AIHolder.Instance.SelectedAI(playernumber).AI.Teleport
                            (GameHolder.Instance.GetCurrentGameData().Data,
                            GameHolder.Instance.GetCurrentGameData().Data.Players[PlayerId],
                            MessageManager.Instance);
                    }
                    catch (Exception exc)
                    {
                        // Worker exceptions cannot reach the already-resolved deferred, so they
                        // are only logged.
                        _GarvoVoLibs.Db.LogException(exc.Message, exc, null);
                    }
                });
                def.Resolve();
            }
            else if (gameData.LocalPlayers.Contains(PlayerId))
            {
                // The callbacks below share this camera component. It is disabled while the
                // confirm view is shown and re-enabled on confirm or reject.
                var camcomponent = Camera.main.GetComponent<MobileTouchCamera>();

                PrompterManager.Instance.Show(I2.Loc.ScriptLocalization.Get("InteractionChooseTravelField"));
                var player = gameData.Data.Players[PlayerId];

                System.Action confirmAction = () =>
                {
                    TransitionQueueManager.Instance.Play("ExitAllPlayerScreens", () =>
                    {
                        MapGOManager.Instance.GoToOverview().Done(() =>
                        {
                            camcomponent.enabled = true;
                            // The chosen field is reported as a plain integer choice for this
                            // player.
                            MessageManager.Instance.RequestCompleteChooseInteger(selectedFieldId, player.Id);
                        });
                    });
                };

                System.Action rejectAction = () =>
                {
                    TransitionQueueManager.Instance.Play("ExitAllPlayerScreens", () =>
                    {
                        MapGOManager.Instance.GoToOverview().Done(() =>
                        {
                            camcomponent.enabled = true;
                            alreadyselected = false;
                            // This re-runs the same instance, so field selection works again and
                            // the previous selectedFieldId stays until a new pick overwrites it.
                            MessageManager.Instance.TryInteraction(this);
                        });
                    });
                };

                System.Action<int> fieldAction = (fieldId) =>
                {
                    // This guard drops extra picks until the current one is confirmed or rejected.
                    if (alreadyselected) return;
                    alreadyselected = true;
                    selectedFieldId = fieldId;
                    MapGOManager.Instance.AnimateField(selectedFieldId);
                    MapGOManager.Instance.GoToField(selectedFieldId).Done(() => 
                    {
                        camcomponent.enabled = false;
                        TransitionQueueManager.Instance.Play("EnterPlayerScreenConfirm");
                        var desc = I2.Loc.ScriptLocalization.Get("TravelDescription");
                        // The teleport cost and the build-house payment are merged per resource,
                        // and shared keys are summed. For example, a teleport cost of 2 of a
                        // resource plus a payment of 1 of it shows 3. A resource that appears only
                        // in the payment starts at 0.
                        var costDict = new Dictionary<RessourceType, int>();
                        foreach (var item in player.TeleportCost)
                        {
                            costDict[item.Key] = item.Value;
                        }
                        foreach (var item in player.BuildHouseAction.PaymentDict)
                        {
                            if (!costDict.ContainsKey(item.Key))
                                costDict[item.Key] = 0;
                            costDict[item.Key] += item.Value;
                        }
                        var cost = CostStringCreator.Instance.CreateCostString(costDict);
                        ConfirmViewManager.Instance.Init(confirmAction, rejectAction, desc, cost);
                    });
                };
                // Everything after this point happens in callbacks, so the promise resolves right
                // away.
                MapGOManager.Instance.FocusTeleportableFields(player, fieldAction);
                def.Resolve();
            }
            else
            {
                // Players in neither the AI set nor the local set need no handling here.
                def.Resolve();
            }
        }

        public string MessageAsString()
        {
            var game = GameHolder.Instance.GetCurrentGameData().Data;
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionTeleportCommand"),
                I2.Loc.ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction));
        }
    }
}
