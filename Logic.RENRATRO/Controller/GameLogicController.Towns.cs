using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.Controller
{
    /// <summary>
    /// Towns. When an action's own choices are made (EndMapAction: after builds, upgrades, bridges, transforms, favour
    /// tiles) the current player's buildings are grouped as MapController.BuildingGroups links them (adjacency, built
    /// bridges, river cells the Mermaids used). Buildings of a group with a town join it (MapField.CityIndex); a group
    /// without one founds a town when its power value reaches Player.CityCost (7, FAV5 6; Yetis' SH and SA count 4) with
    /// 4 buildings (a sanctuary counts 2) and a town tile is left. The player then chooses the tile: a pending action of
    /// Type ChooseCityBonus, InteractionChoseCityBonus, answered by RequestCompleteChooseInteger with 0..7 = TW1..TW8.
    /// All eight tiles are in play in every game: the client's town screen knows eight (PrefabHolder.GetCity 0..7, the
    /// eight descriptions, the AI's eight ChooseCity slots) and has no expansion switch; a CityDataHolder shows one owner
    /// image per copy, and a tile is left while fewer players took it than its copies.
    /// The Mermaids' faction action (free, before or after the turn's action) chooses a river cell of
    /// MapController.GetMermaidRiverConnectionFields (InteractionMermaidCityConnectionAction, answered by the cell's id):
    /// the cell is used up (its Owner) and the town's tile is asked; the turn then goes on where it was.
    /// </summary>
    public partial class GameLogicController
    {
        // TW1..TW8: VP, copies, keys, a resource, steps on each cult track, a shipping step (Fakirs: carpet range).
        private static readonly (int Vp, int Copies, int Keys, RessourceType Type, int Amount, int Cults, bool Ship)[] CityBonuses =
        {
            (5, 2, 1, RessourceType.Coin, 6, 0, false), (7, 2, 1, RessourceType.Worker, 2, 0, false), (9, 2, 1, RessourceType.Priest, 1, 0, false),
            (6, 2, 1, RessourceType.ManaBlack, 8, 0, false), (8, 2, 1, RessourceType.Coin, 0, 1, false), (2, 1, 2, RessourceType.Coin, 0, 2, false),
            (4, 2, 1, RessourceType.Coin, 0, 0, true), (11, 1, 1, RessourceType.Coin, 0, 0, false)
        };

        private static readonly RessourceType[] Cults = { RessourceType.Fire, RessourceType.Water, RessourceType.Earth, RessourceType.Air };

        /// <summary>
        /// Asks the player for the tile of a town a group founds (true); free: founded by the Mermaids' action, the turn goes
        /// on afterwards instead of the action ending.
        /// </summary>
        private static bool AskTown(Game game, Player player, bool free, IRENRATROMessageManager mm)
        {
            if (NewTown(game, player) == null || !Enumerable.Range(0, CityBonuses.Length).Any(tile => CityBonusLeft(game, tile)))
            {
                return false;
            }
            Await(game, player.Id, new RENRATROActionBase { Type = ActionType.ChooseCityBonus, Marker = free ? MarkerType.FactionAction : MarkerType.ScrollAction });
            mm.InteractionChoseCityBonus(player.Id);
            return true;
        }

        /// <summary>The buildings of a group that founds a town, or null; first the buildings added to a town's group join it.</summary>
        private static List<MapField> NewTown(Game game, Player player)
        {
            List<MapField> fields = game.Map.FieldsAsList;
            foreach (List<MapField> group in MapController.BuildingGroups(game.Map, player.Id).GroupBy(p => p.Value, p => fields[p.Key]).Select(g => g.ToList()))
            {
                int town = group.Max(f => f.CityIndex);
                if (town >= 0)
                {
                    group.ForEach(f => f.CityIndex = town);
                }
                else if (group.Sum(f => MapController.PowerValue(f.Building, player.Faction)) >= player.CityCost
                    && group.Sum(f => f.Building == BuildingType.Sanctuary ? 2 : 1) >= 4)
                {
                    return group;
                }
            }
            return null;
        }

        public static bool CityBonusLeft(Game game, int tile)
        {
            return tile >= 0 && tile < CityBonuses.Length && game.Players.Values.Sum(p => p.ClaimedCityBonuses.Count(c => c == tile)) < CityBonuses[tile].Copies;
        }

        /// <summary>The Mermaids' action: a river cell to found a town across, when one does and a tile is left.</summary>
        private static void BeginMermaidConnection(Game game, Player player, IRENRATROMessageManager mm)
        {
            if (game.GamePhase != GamePhases.PlayGame || player.Id != game.CurrentPlayer || game.RoundDescription.ActionToComplete != null || player.HasPassed
                || !Enumerable.Range(0, CityBonuses.Length).Any(tile => CityBonusLeft(game, tile)) || MapController.GetMermaidRiverConnectionFields(game, player, true).Count == 0)
            {
                AskCurrentDecision(game, mm);
                return;
            }
            Await(game, player.Id, new RENRATROActionBase { Type = ActionType.MermaidCityConnection });
            mm.InteractionMermaidCityConnectionAction(player.Id);
        }

        /// <summary>The answer to a pending town tile or Mermaids' river cell; false when refused (nothing changed) or none pending.</summary>
        private static bool TryCompleteTownInteger(Game game, Player player, RENRATROActionBase pending, int value, IRENRATROMessageManager mm)
        {
            if (pending.Type == ActionType.MermaidCityConnection && MapController.GetMermaidRiverConnectionFields(game, player, false).Contains(value))
            {
                game.Map.FieldsAsList[value].Owner = player.Id;
                return AskTown(game, player, true, mm);
            }
            List<MapField> town = pending.Type == ActionType.ChooseCityBonus && CityBonusLeft(game, value) ? NewTown(game, player) : null;
            if (town == null)
            {
                return false;
            }
            int index = game.Map.FieldsAsList.Max(f => f.CityIndex) + 1;
            town.AddRange(game.Map.FieldsAsList.Where(f => f.Color == FieldColor.River && f.Owner == player.Id && f.CityIndex < 0));
            town.ForEach(f => f.CityIndex = index);
            game.RoundDescription.ActionToComplete = null;
            player.ClaimedCityBonuses.Add(value);
            mm.DisplayCityBonusSelected(player.Id, value);
            (int vp, int _, int keys, RessourceType type, int amount, int cults, bool ship) = CityBonuses[value];
            AddScore(player, vp + (player.Faction == FactionType.Witches ? 5 : 0), IncomeSource.None, mm);
            AddScore(player, game.RoundIndex >= 0 && game.RoundIndex < game.RoundBonuses.Count && game.RoundBonuses[game.RoundIndex] == 1 ? 5 : 0, IncomeSource.Round, mm);
            Earn(player, new Dictionary<RessourceType, int> { { RessourceType.PriestKey, keys } }, IncomeSource.None, mm);
            foreach (RessourceType cult in Cults.Where(_ => cults > 0))
            {
                AdvanceCult(game, player, cult, cults, mm);
            }
            if (ship && player.Faction == FactionType.Fakirs && player.TeleportRange < 4)
            {
                player.TeleportRange++;
                mm.DisplayNewTeleportRange(player.Id, player.TeleportRange);
            }
            else if (ship && CanShip(player))
            {
                AdvanceShipping(player, mm);
            }
            var gain = new Dictionary<RessourceType, int>();
            if (amount > 0)
            {
                gain[type] = amount;
            }
            if (player.Faction == FactionType.Swarmlings)
            {
                gain[RessourceType.Worker] = gain.GetValueOrDefault(RessourceType.Worker) + 3;
            }
            bool inAction = pending.Marker != MarkerType.FactionAction;
            if (!EarnWithUnlocks(game, player, gain, IncomeSource.None, inAction, mm))
            {
                Resume(game, inAction, mm);
            }
            return true;
        }

        /// <summary>Asks again a pending town tile or Mermaids' river cell; false for other decisions.</summary>
        private static bool AskTownDecision(Game game, IRENRATROMessageManager mm)
        {
            Guid chooser = game.RoundDescription.CurrentPlayerID;
            switch (game.RoundDescription.ActionToComplete?.Type)
            {
                case ActionType.ChooseCityBonus:
                    mm.InteractionChoseCityBonus(chooser);
                    return true;
                case ActionType.MermaidCityConnection:
                    mm.InteractionMermaidCityConnectionAction(chooser);
                    return true;
            }
            return false;
        }
    }
}
