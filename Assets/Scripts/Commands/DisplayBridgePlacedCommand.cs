/*
 * Adds a bridge between two map fields to the map view and resolves at once. MessageAsString
 * describes the bridge as two "x/y" coordinate pairs. These are read from the game map's field
 * list, using the same field ids that were passed to the view.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Model;
    using I2.Loc;
    using Promises;
    using System;

    public class DisplayBridgePlacedCommand : ICommand
    {
        public DisplayBridgePlacedCommand(Guid playerId, int fromFieldId, int toFieldId)
        {
            this.PlayerId = playerId;
            this.FromFieldId = fromFieldId;
            this.ToFieldId = toFieldId;
        }

        private void DoExecute(Deferred<System.Exception> def)
        {
            // The view is updated by field ids alone; the game data is not consulted here.
            MapGOManager._.AddBridge(this.FromFieldId, this.ToFieldId);
            def.Resolve();
        }

        public string MessageAsString()
        {
            Game game = GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data;
            // Field ids index FieldsAsList. Coordinates are shifted by one for display, so a field
            // at X 0, Y 4 reads "1/5".
            string from = (game.Map.FieldsAsList[this.FromFieldId].XCoordinate + 1) + "/" + (game.Map.FieldsAsList[this.FromFieldId].YCoordinate + 1);
            string to = (game.Map.FieldsAsList[this.ToFieldId].XCoordinate + 1) + "/" + (game.Map.FieldsAsList[this.ToFieldId].YCoordinate + 1);
            // The faction name is localized from "FactionName" plus the faction enum text,
            // followed by the two coordinate strings.
            return string.Format(ScriptLocalization.Get("DisplayBridgePlacedCommand"), ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction.ToString()), from, to);
        }

        private Guid PlayerId { get; set; }

        private int FromFieldId { get; set; }

        private int ToFieldId { get; set; }

        public Promise<System.Exception> Execute()
        {
            Deferred<System.Exception> def = new Deferred<System.Exception>();
            try
            {
                this.DoExecute(def);
            }
            catch (System.Exception exception)
            {
                def.Reject(exception);
            }
            return def.Promise();
        }
    }
}
