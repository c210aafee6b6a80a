/*
 * Lets a player choose one of their buildings on the map and upgrade it, either for free to a
 * fixed target (ExecuteFreeBuilding) or at a cost chosen from every upgradable building
 * (ExecuteInOne). AI players, and local players when AlwaysAI is set, get the decision from their
 * AI on a thread-pool thread, and remote players get nothing here. For a local human, the first
 * field tap fixes the target type and cost in static fields. CompleteExecuteInOne then zooms to
 * that field and opens a confirm view. Confirming sends the choice through MessageManager, and
 * rejecting starts the selection again. Because this state is static, only one selection can be in
 * progress at a time across all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Controller;
using BitBenderGames;
using Promises;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.AI;
using garvoVo.Logic.RENRATRO.Model.Controllers;

namespace Assets.Scripts.Commands
{
    public class InteractionChoseBuildingToUpgradeCommand : ICommand
    {
        private Guid PlayerId { get; set; }
        private BuildingType FromBuilding { get; set; }
        private BuildingType ToBuilding { get; set; }    
        /// <summary>
        /// Selection state is static so the tap callbacks, the confirm and reject delegates and
        /// later commands all read the same values; each new selection overwrites them.
        /// </summary>
        private static int selectedFieldId;
        private static BuildingType selectedBuildingType;
        /// <summary>
        /// Set by the first field tap so later taps are ignored; it is cleared by
        /// ExecuteFreeBuilding, by ExecuteInOne with reset, or by a rejected confirmation.
        /// </summary>
        private static bool alreadyselected;
        /// <summary>
        /// Cost shown in the confirm view: a copy of an action's PaymentDict for a paid upgrade, or
        /// empty for a free one.
        /// </summary>
        private static Dictionary<RessourceType, int> costDictionary;

        /// <summary>
        /// Set by ExecuteInOne so that when this command then runs for the local player, DoExecute
        /// only clears it instead of opening a second, free-upgrade selection.
        /// </summary>
        public static bool executingInOne = false;
        /// <summary>
        /// When true, confirming also sends RequestUpgradeBuilding before the field id, and
        /// rejecting restarts ExecuteInOne rather than ExecuteFreeBuilding.
        /// </summary>
        private static bool requestupgrade;

        public InteractionChoseBuildingToUpgradeCommand(Guid playerId, BuildingType fromBuilding, BuildingType toBuilding)
        {
            this.PlayerId = playerId;
            this.FromBuilding = fromBuilding;
            this.ToBuilding = toBuilding;
        }

        private void DoExecute(Deferred<Exception> def)
        {
            var gameData = GameHolder.Instance.GetCurrentGameData();

            // On the AI path the decision runs off the main thread and reports back through
            // MessageManager, so the promise resolves right after queuing without waiting for it.
            if ((gameData.AiPlayers.Contains(PlayerId)) || (AIHolder._.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId)))
            {
                // The AI instance is picked by this player's index in the sorted player list.
                int playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    try
                    {
                        AIHolder._.SelectedAI(playernumber).AI.ChoseBuildingToUpgrade(FromBuilding, ToBuilding, GameHolder._.GetCurrentGameData().Data, GameHolder._.GetCurrentGameData().Data.Players[PlayerId], MessageManager.Instance);
                    }
                    catch (Exception e)
                    {
                        // Exceptions on the worker thread are only logged; they cannot reject the
                        // promise, which has already resolved.
                        _GarvoVoLibs.Db.LogException(e.Message, e, null);
                    }
                });
                def.Resolve();
            }
            else if (gameData.LocalPlayers.Contains(PlayerId))
            {
                // A selection opened by ExecuteInOne already serves this player, so the flag is
                // consumed instead of starting another one.
                if(executingInOne){
                    executingInOne = false;    
                }
                else{
                    InteractionChoseBuildingToUpgradeCommand.ExecuteFreeBuilding(this.PlayerId, this.ToBuilding, this.FromBuilding);
                }
                
                // Resolves as soon as the selection UI is set up; the player's actual choice is
                // sent later from the confirm action.
                def.Resolve();
            }
            else
            {
                // Players that are neither AI nor local get no interaction here; the command just
                // resolves.
                def.Resolve();
            }
        }

       

        /// <summary>
        /// Starts a free upgrade by focusing the player's fields that hold FromBuilding and opening
        /// a confirmation for ToBuilding at no cost on the first tap. Note that the parameter order
        /// is target first, then source, unlike the constructor.
        /// </summary>
        public static void ExecuteFreeBuilding(Guid PlayerId, BuildingType ToBuilding, BuildingType FromBuilding)
        {
            var game = GameHolder._.GetCurrentGameData();
            // Clearing requestupgrade makes confirmation send only the field id, and clearing
            // alreadyselected lets the next tap through.
            requestupgrade = false;
            alreadyselected = false;
            var player = game.Data.Players[PlayerId];  
            selectedBuildingType = ToBuilding;
            System.Action<int> selectedFieldAction = delegate(int fieldId)
            {
                if (alreadyselected)
                {
                    return;
                }
                alreadyselected = true;
                selectedFieldId = fieldId;
                MapGOManager._.AnimateField(selectedFieldId);
                var selectedField = game.Data.Map.FieldsAsList[fieldId];
                // All three accepted buildings get an empty cost; any other building on the tapped
                // field throws inside the tap callback, outside Execute's try block.
                if (selectedField.Building == BuildingType.House)
                {
                    costDictionary = new Dictionary<RessourceType, int>();
                    CompleteExecuteInOne(player);
                }
                else if (selectedField.Building == BuildingType.Temple)
                {
                    costDictionary = new Dictionary<RessourceType,int>();
                    CompleteExecuteInOne(player);
                }
                else if (selectedField.Building == BuildingType.TradeHouse)
                {
                    costDictionary = new Dictionary<RessourceType,int>();
                    // The result of this precondition check is discarded.
                    PreconditionController.CheckAllPreconditions(player.BuildCastleAction, game.Data, player);
                    CompleteExecuteInOne(player);
                }
                else
                {
                    throw new Exception("Cant upgrade " + selectedField.Building); 
                }
            };
            MapGOManager._.FocusFieldsWithBuildings(player, FromBuilding, selectedFieldAction);           
        }

        /// <summary>
        /// Starts a paid upgrade: the player taps any upgradable building, and the target type and
        /// cost are derived from what stands on that field. Pass reset true to accept taps even if
        /// an earlier selection left the guard set.
        /// </summary>
        public static void ExecuteInOne(Guid playerId, bool reset, bool requestUpgrade)
        {
            requestupgrade = requestUpgrade;
            // Must be set before this interaction's command runs, so that DoExecute skips its own
            // free-upgrade flow.
            executingInOne = true;
            PrompterManager.Instance.Show(I2.Loc.ScriptLocalization.Get("InteractionChoseBuildingToUpgrade"));
            if (reset)
            {
                alreadyselected = false;
            }
            var game = GameHolder._.GetCurrentGameData().Data;
            var player = game.Players[playerId];
            System.Action<int> selectedFieldAction = delegate(int fieldId)
            {
                if (alreadyselected)
                {
                    return;
                }
                alreadyselected = true;
                selectedFieldId = fieldId;
                MapGOManager._.AnimateField(selectedFieldId);
                var selectedField = game.Map.FieldsAsList[fieldId];
                if (selectedField.Building == BuildingType.House)
                {
                    selectedBuildingType = BuildingType.TradeHouse;
                    // The payment dictionary is copied so the coin surcharge below does not change
                    // the player's stored action cost.
                    costDictionary = new Dictionary<RessourceType, int>(player.BuildTradeHouseAction.PaymentDict);
                    // With no foreign neighbors the trade house costs extra coins; for example, a
                    // coin cost of 6 and a NoNeighborCoinCost of 3 give 9.
                    if (MapController.GetForeignNeighbors(game, selectedFieldId, true).Count() == 0)
                    {
                        costDictionary[RessourceType.Coin] += (player.BuildTradeHouseAction as UpgradeBuildingAction).NoNeighborCoinCost;
                    }
                    // Checks the player's resources and power against the adjusted cost before the
                    // confirmation opens.
                    PreconditionController.CheckRessourceAndPowerCosts(game, player, costDictionary, true);
                    CompleteExecuteInOne(player);
                }
                else if (selectedField.Building == BuildingType.Temple)
                {
                    selectedBuildingType = BuildingType.Sanctuary;
                    costDictionary = new Dictionary<RessourceType, int>(player.BuildSanctuaryAction.PaymentDict);
                    PreconditionController.CheckRessourceAndPowerCosts(game, player, costDictionary, true);
                    CompleteExecuteInOne(player);
                }
                else if (selectedField.Building == BuildingType.TradeHouse)
                {
                    // A trade house has two possible targets, and each is offered only if its
                    // action's preconditions hold.
                    bool canBuildTemple = PreconditionController.CheckAllPreconditions(player.BuildTempleAction, game, player);
                    bool canBuildCastle = PreconditionController.CheckAllPreconditions(player.BuildCastleAction, game, player);
                    if (canBuildCastle && !canBuildTemple)
                    {
                        selectedBuildingType = BuildingType.Castle;
                        costDictionary = new Dictionary<RessourceType, int>(player.BuildCastleAction.PaymentDict);
                        PreconditionController.CheckRessourceAndPowerCosts(game, player, costDictionary, true);
                        CompleteExecuteInOne(player);
                    }
                    else if (canBuildTemple && !canBuildCastle)
                    {
                        selectedBuildingType = BuildingType.Temple;
                        costDictionary = new Dictionary<RessourceType, int>(player.BuildTempleAction.PaymentDict);
                        PreconditionController.CheckRessourceAndPowerCosts(game, player, costDictionary, true);
                        CompleteExecuteInOne(player);
                    }
                    else if (canBuildCastle && canBuildTemple)
                    {
                        // When both targets are possible, a panel asks the player; each button
                        // sets its own type and cost before confirming.
                        CastleTemplePanelManager._.Init(
                        delegate
                        {
                            selectedBuildingType = BuildingType.Temple;
                            costDictionary = new Dictionary<RessourceType, int>(player.BuildTempleAction.PaymentDict);
                            PreconditionController.CheckRessourceAndPowerCosts(game, player, costDictionary, true);
                            CompleteExecuteInOne(player);
                        },
                        delegate
                        {
                            selectedBuildingType = BuildingType.Castle;
                            costDictionary = new Dictionary<RessourceType, int>(player.BuildCastleAction.PaymentDict);
                            PreconditionController.CheckRessourceAndPowerCosts(game, player, costDictionary, true);
                            CompleteExecuteInOne(player);
                        });
                    }
                    else
                    {
                        // Neither target passes its preconditions, so the tap callback throws.
                        throw new Exception("Can't buit either castle nor temple");
                    }
                }
                else
                {
                    throw new Exception("Cant upgrade " + selectedField.Building);
                }
            };
            MapGOManager._.FocusUpgradableBuildings(player, selectedFieldAction);           
        }

        /// <summary>
        /// Shared by both selection flows; it reads selectedFieldId, selectedBuildingType,
        /// costDictionary and requestupgrade, so the caller must set them first.
        /// </summary>
        private static void CompleteExecuteInOne(Player player)
        {
            // The touch camera is disabled while the confirm view is open and re-enabled after
            // either answer, once the map is back at the overview.
            var camcomponent = (UnityEngine.Camera.main.GetComponent(typeof(MobileTouchCamera)) as MobileTouchCamera);
            var game = GameHolder._.GetCurrentGameData().Data;

            Action confirmAction = delegate
            {
                zfTransitionQueueManager._.Play("ExitAllPlayerScreens", delegate
                {
                    MapGOManager._.GoToOverview().Done(
                        delegate
                        {
                            camcomponent.enabled = true;
                            // For a paid upgrade the target type is requested first, then the
                            // field id completes the pending choice.
                            if (requestupgrade)
                            {
                                MessageManager._.RequestUpgradeBuilding(player.Id, selectedBuildingType);
                            }
                            MessageManager._.RequestCompleteChooseInteger(selectedFieldId, player.Id);
                        }
                    );
                });
            };

            Action rejectAction = delegate
            {
                zfTransitionQueueManager._.Play("ExitAllPlayerScreens", delegate
                {
                    MapGOManager._.GoToOverview().Done(
                        delegate
                        {
                            camcomponent.enabled = true;
                            // Clearing the guard lets the restarted selection accept a new tap.
                            alreadyselected = false;
                            if (requestupgrade)
                            {
                                ExecuteInOne(player.Id, false, requestupgrade);
                            }
                            else
                            {
                                // The building now on the chosen field becomes FromBuilding again,
                                // so the same set of fields is focused and the same target is
                                // offered.
                                InteractionChoseBuildingToUpgradeCommand.ExecuteFreeBuilding(player.Id, selectedBuildingType, game.Map.FieldsAsList[selectedFieldId].Building);
                            }
                        }
                    );
                });
            };
            // Centers the camera on the field while keeping the camera's own depth.
            UnityEngine.Vector3 fieldPos = new UnityEngine.Vector3(MapGOManager._.MapFields[selectedFieldId].transform.position.x, MapGOManager._.MapFields[selectedFieldId].transform.position.y, UnityEngine.Camera.main.transform.position.z);
            Go.to(UnityEngine.Camera.main.transform, ParameterHolder._.GUIMovementDuration, new GoTweenConfig().position(fieldPos));
            // Zooms to just above the minimum zoom; the confirm view opens only when this tween
            // completes.
            Go.to(camcomponent, ParameterHolder._.GUIMovementDuration, new GoTweenConfig().floatProp("CamZoom", camcomponent.CamZoomMin + 0.5f).onComplete((tween) =>
            {
                camcomponent.enabled = false;
                zfTransitionQueueManager._.Play("EnterPlayerScreenConfirm");
                string upgradeString = string.Format(I2.Loc.ScriptLocalization.Get("UpgradeDescription"), I2.Loc.ScriptLocalization.Get(selectedBuildingType.ToString()));
                // The round's additional action cost is included in the displayed cost string.
                string costString = CostStringCreator.Instance.CreateCompleteCostString(costDictionary, game.RoundDescription.AdditionalActionCostAsArray);
                ConfirmViewManager._.Init(confirmAction, rejectAction, upgradeString, costString);
            }));
        }

        /// <summary>
        /// Log text for this command, filled with the localized faction name of the player.
        /// </summary>
        public string MessageAsString()
        {
            var data = GameHolder._.GetCurrentGameData().Data;
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionChoseBuildingToUpgradeCommand"), I2.Loc.ScriptLocalization.Get("FactionName" + data.Players[PlayerId].Faction));
        }


        /// <summary>
        /// Only exceptions thrown synchronously by DoExecute reject the promise; failures in later
        /// UI callbacks or on the AI worker do not.
        /// </summary>
        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                DoExecute(def);
            }
            catch (Exception e)
            {
                def.Reject(e);
            }
            return def.Promise();
        }
    }
}
