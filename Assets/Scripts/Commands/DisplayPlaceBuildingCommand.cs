/*
 * Shows a building being placed on a map field and describes the placement in a localized text
 * line. Execute wraps DoExecute in a Deferred, so an exception thrown while DoExecute is still
 * running becomes a rejected promise. For a local player, the building is added at once and the
 * deferred is handed to MapGOManager.AddBuilding. For any other player, the camera moves to the
 * field, the building appears after a short delay, and the view returns to the overview before the
 * promise resolves.
 */
using System;
using System.Linq;

namespace Assets.Scripts.Commands
{
    using System;
    using System.Linq;

    using Promises;

    using garvoVo.Logic.RENRATRO.Controller;
    using garvoVo.Logic.RENRATRO.Model;
    using garvoVo.Logic.RENRATRO.Model.Actions;

    using I2.Loc;

    using UnityEngine;

    /// <summary>
    /// Command for display a placing building
    /// </summary>
    public class DisplayPlaceBuildingCommand : ICommand
    {
        public DisplayPlaceBuildingCommand(Guid playerId, int fieldId, BuildingType buildingType)
        {
            this.PlayerId = playerId;
            this.FieldId = fieldId;
            this.BuildingType = buildingType;
        }

        private Guid PlayerId { get; set; }

        private int FieldId { get; set; }

        private BuildingType BuildingType { get; set; }

        public Promise<Exception> Execute()
        {
            // Only exceptions raised before DoExecute returns reach this catch; failures inside
            // the later Done or Run.After callbacks do not reject this promise.
            var def = new Deferred<Exception>();
            try
            {
                this.DoExecute(def);
            }
            catch (Exception e)
            {
                def.Reject(e);
            }

            return def.Promise();
        }

        private void DoExecute(Deferred<Exception> def)
        {
            var game = GameHolder._.GetCurrentGameData().Data;

            MapGOManager._.SetCityColors();

            if (GameHolder._.GetCurrentGameData().LocalPlayers.Contains(PlayerId))
            {
                // def is handed to AddBuilding, so on this path the promise settles only through
                // that call; nothing in this method resolves it.
                MapGOManager._.AddBuilding(FieldId, BuildingType, game.Players[PlayerId].Faction, def);

                if (MainGameScreenManager._.InTutorial)
                {
                    // Placing a building while the tutorial is at either of these two steps moves
                    // the tutorial on.
                    if (MainGameScreenManager._.TutorialStep == 138
                        || MainGameScreenManager._.TutorialStep == 204)
                    {
                        MainGameScreenManager._.AdvanceTutorial();
                    }
                }
            }
            else
            {
                // Other players: go to the field, wait a third of GUIMovementDuration (0.9 gives
                // 0.3), add the building with no deferred, wait a full duration, then return to
                // the overview and resolve.
                MapGOManager._.GoToField(this.FieldId).Done(() => 
                    Run.After(ParameterHolder._.GUIMovementDuration / 3f, 
                    () =>
                        {
                            MapGOManager._.AddBuilding(FieldId, BuildingType, game.Players[PlayerId].Faction, null);

                            Run.After(ParameterHolder._.GUIMovementDuration, () => 
                            {
                                MapGOManager._.GoToOverview().Done(() => def.Resolve());
                            });
                        }));
            }
        }

        public string MessageAsString()
        {
            var game = GameHolder._.GetCurrentGameData().Data;

            // Coordinates are shown 1-based, so X 3 and Y 7 give "4/8".
            string fieldName = (game.Map.FieldsAsList[this.FieldId].XCoordinate + 1) + "/"
                               + (game.Map.FieldsAsList[this.FieldId].YCoordinate + 1);

            return string.Format(
                ScriptLocalization.Get("DisplayPlaceBuildingCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction), 
                ScriptLocalization.Get(this.BuildingType.ToString()),
                fieldName);
        }

    }

}
