using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.Model.Controllers
{
    /// <summary>
    /// Map rules over the model: reach (adjacency, bridges, shipping, tunnelling/carpet flight, Riverwalkers),
    /// terraform distances on the colour wheel, neighbours and leech amounts. Pure, except SetOpenFieldsInRange.
    /// </summary>
    public static class MapController
    {
        /// <summary>Spades returned for a transform that can't be done (river, ice, volcano; Giants to non-Wasteland).</summary>
        public const int NotTransformable = 100;

        private const int WheelSize = 7;

        /// <summary>
        /// Writes the player's reach for this action: OpenFieldsInRange = free fields reachable by adjacency, built
        /// bridges or shipping (Riverwalkers: their river range); FieldsInTeleportRange = the further free fields
        /// reachable by tunnelling (Dwarves, 2 steps) or carpet flight (Fakirs, TeleportRange + 1 steps), not while
        /// passed. The indicators flag is for the client's display; the logic shows nothing.
        /// </summary>
        public static void SetOpenFieldsInRange(Game game, Player player, bool showDigablesIndicators = true)
        {
            RENRATROMap map = game.Map;
            if (player.Faction == FactionType.Riverwalkers)
            {
                player.OpenFieldsInRange = GetOpenFieldsInRiverwalkerRange(game, player, false);
                player.FieldsInTeleportRange = new List<int>();
                return;
            }
            List<int> open = FieldsInReach(game, player);
            int steps = player.Faction == FactionType.Dwarves ? 2 : player.Faction == FactionType.Fakirs ? player.TeleportRange + 1 : 0;
            var teleport = new List<int>();
            if (steps > 1 && !player.HasPassed)
            {
                var seen = new HashSet<int>(OwnBuildings(map, player.Id).Select(f => f.Id));
                List<int> frontier = seen.ToList();
                for (int step = 0; step < steps; step++)
                {
                    frontier = frontier.SelectMany(id => map.FieldsAsList[id].NeighborIds).Where(seen.Add).ToList();
                }
                teleport = seen.Where(id => IsOpenField(player, map.FieldsAsList[id]) && !open.Contains(id)).OrderBy(id => id).ToList();
            }
            player.OpenFieldsInRange = open;
            player.FieldsInTeleportRange = teleport;
        }

        /// <summary>
        /// Free fields a Riverwalker may build on: an unlocked terrain (SpecialAbility.CanExtract*) or its chosen
        /// one, reached only over the river (shipping level); in the initial placement every such field on a river.
        /// </summary>
        public static List<int> GetOpenFieldsInRiverwalkerRange(Game game, Player player, bool initialPlacement)
        {
            RENRATROMap map = game.Map;
            IEnumerable<int> candidates = initialPlacement
                ? map.FieldsAsList.Where(f => f.NeighborIds.Any(id => map.FieldsAsList[id].Color == FieldColor.River)).Select(f => f.Id)
                : ShippingReach(map, OwnBuildings(map, player.Id), ShippingLevel(game, player));
            return candidates.Where(id =>
            {
                MapField field = map.FieldsAsList[id];
                return IsOpenField(player, field) && IsBaseColor(field.Color)
                    && (field.Color == game.ColorToColorless || player.SpecialAbilities.Contains((SpecialAbility)(int)field.Color));
            }).Distinct().OrderBy(id => id).ToList();
        }

        /// <summary>
        /// Whether a reachable free base-terrain field has a colour no faction in the game claims (the Dragonlords'
        /// and Acolytes' cheaper volcano transform); reservedColorInReach tells whether one with a claimed colour is.
        /// </summary>
        public static bool HasNeighboringFieldOfFreeColor(Game game, Player player, ref bool reservedColorInReach)
        {
            List<FieldColor> colors = FieldsInReach(game, player).Select(id => game.Map.FieldsAsList[id].Color).Where(IsBaseColor).ToList();
            reservedColorInReach = colors.Any(c => game.ReservedColors.Contains(c));
            return colors.Any(c => !game.ReservedColors.Contains(c));
        }

        /// <summary>The seven base terrains in wheel order, starting at home (at the first one if home isn't one).</summary>
        public static List<FieldColor> GetSortedColors(FieldColor home)
        {
            int start = IsBaseColor(home) ? (int)home : 0;
            return Enumerable.Range(0, WheelSize).Select(i => (FieldColor)((start + i) % WheelSize)).ToList();
        }

        /// <summary>
        /// Spades the current player needs to turn a field of fieldColor into targetColor: the shortest wheel distance,
        /// Giants 2 (to Wasteland only), Ice 1 from the ice faction's chosen terrain or else the distance to it.
        /// </summary>
        public static int GetTerraformSteps(FieldColor targetColor, FieldColor fieldColor, Game game)
        {
            if (targetColor == fieldColor)
            {
                return 0;
            }
            if (!IsBaseColor(fieldColor))
            {
                return NotTransformable;
            }
            if (targetColor == FieldColor.Ice && IsBaseColor(game.ColorToIce))
            {
                return fieldColor == game.ColorToIce ? 1 : WheelDistance(fieldColor, game.ColorToIce);
            }
            if (!IsBaseColor(targetColor))
            {
                return NotTransformable;
            }
            game.Players.TryGetValue(game.CurrentPlayer, out Player player);
            if (player != null && player.Faction == FactionType.Giants)
            {
                return targetColor == FieldColor.Wasteland ? 2 : NotTransformable;
            }
            return WheelDistance(fieldColor, targetColor);
        }

        /// <summary>Fields next to fieldId (built bridges count) with a building of another owner than fieldId's.</summary>
        public static List<int> GetForeignNeighbors(Game game, int fieldId, bool includeDroppedOut)
        {
            MapField field = game.Map.FieldsAsList[fieldId];
            return DirectNeighbors(game.Map, field).Where(id =>
            {
                MapField other = game.Map.FieldsAsList[id];
                return other.Building != BuildingType.NotAsigned && other.Owner != Guid.Empty && other.Owner != field.Owner
                    && (includeDroppedOut || !(game.Players.TryGetValue(other.Owner, out Player owner) && owner.DroppedOut));
            }).Distinct().ToList();
        }

        /// <summary>
        /// River cells across which a Mermaid can found a town: unused, between at least two separate groups of the
        /// player's buildings that are in no town yet and together reach CityCost and 4 buildings (SA counts 2).
        /// </summary>
        public static List<int> GetMermaidRiverConnectionFields(Game game, Player player, bool firstOnly)
        {
            RENRATROMap map = game.Map;
            Dictionary<int, int> groups = BuildingGroups(map, player.Id);
            var result = new List<int>();
            foreach (MapField river in map.FieldsAsList.Where(f => f.Color == FieldColor.River && f.Owner == Guid.Empty))
            {
                var joined = river.NeighborIds.Where(groups.ContainsKey).Select(id => groups[id]).Distinct().ToList();
                List<MapField> members = groups.Where(p => joined.Contains(p.Value)).Select(p => map.FieldsAsList[p.Key]).ToList();
                if (joined.Count > 1 && members.All(f => f.CityIndex < 0)
                    && members.Sum(f => PowerValue(f.Building, player.Faction)) >= player.CityCost
                    && members.Sum(f => f.Building == BuildingType.Sanctuary ? 2 : 1) >= 4)
                {
                    result.Add(river.Id);
                    if (firstOnly)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Power the player may take from a build at fieldId: the power values of the player's buildings next to it
        /// (built bridges count), capped by what the player can still move (2 x bowl I + bowl II).
        /// </summary>
        public static int GetGetManaGainNew(RENRATROMap map, int fieldId, Player player, bool ignoreBowlLimit)
        {
            MapField field = map.FieldsAsList[fieldId];
            if (field.Owner == player.Id)
            {
                return 0;
            }
            int gain = DirectNeighbors(map, field).Distinct().Select(id => map.FieldsAsList[id])
                .Where(f => IsOwnBuilding(f, player.Id)).Sum(f => PowerValue(f.Building, player.Faction));
            int movable = 2 * player.Ressources[(int)RessourceType.ManaBlack] + player.Ressources[(int)RessourceType.ManaBlue];
            return ignoreBowlLimit ? gain : Math.Min(gain, movable);
        }

        /// <summary>
        /// The player's buildings by network (field ids), as the final scoring links them: directly adjacent (built bridges
        /// count), or, unless directOnly, within shipping range (CurrentBoat river cells, no bonus tile) or the Dwarves'
        /// tunnelling / Fakirs' carpet flight range. With directOnly the groups are the clusters of adjacent buildings.
        /// </summary>
        public static List<List<int>> GetBuildingNetworks(Game game, Player player, bool directOnly)
        {
            RENRATROMap map = game.Map;
            List<MapField> own = OwnBuildings(map, player.Id);
            int steps = directOnly ? 0 : player.Faction == FactionType.Dwarves ? 2 : player.Faction == FactionType.Fakirs ? player.TeleportRange + 1 : 0;
            var seen = new HashSet<int>();
            var networks = new List<List<int>>();
            foreach (MapField start in own.Where(f => seen.Add(f.Id)))
            {
                var network = new List<int> { start.Id };
                for (int i = 0; i < network.Count; i++)
                {
                    MapField field = map.FieldsAsList[network[i]];
                    var linked = new HashSet<int>(DirectNeighbors(map, field));
                    if (!directOnly)
                    {
                        linked.UnionWith(ShippingReach(map, new List<MapField> { field }, player.CurrentBoat));
                    }
                    network.AddRange(own.Where(f => (linked.Contains(f.Id) || GetHexDistance(map, field.Id, f.Id) <= steps) && seen.Add(f.Id)).Select(f => f.Id));
                }
                networks.Add(network);
            }
            return networks;
        }

        /// <summary>Hex steps between two cells (river cells count), from their coordinates.</summary>
        public static int GetHexDistance(RENRATROMap map, int fromId, int toId)
        {
            (int q, int r) = Axial(map, map.FieldsAsList[fromId]);
            (int q2, int r2) = Axial(map, map.FieldsAsList[toId]);
            return (Math.Abs(q - q2) + Math.Abs(r - r2) + Math.Abs(q - q2 + r - r2)) / 2;
        }

        /// <summary>Axial coordinates: q drops by one at each row not shifted right (see RENRATROMap.GetNeighborIds).</summary>
        private static (int Q, int R) Axial(RENRATROMap map, MapField field)
        {
            int y = field.YCoordinate;
            return (field.XCoordinate - (map.MapType == MapType.SmallM ? y / 2 : (y + 1) / 2), y);
        }

        private static bool IsBaseColor(FieldColor color)
        {
            return color >= FieldColor.Fields && color <= FieldColor.Desert;
        }

        private static int WheelDistance(FieldColor from, FieldColor to)
        {
            int d = Math.Abs((int)from - (int)to);
            return Math.Min(d, WheelSize - d);
        }

        internal static int PowerValue(BuildingType building, FactionType faction)
        {
            switch (building)
            {
                case BuildingType.House:
                    return 1;
                case BuildingType.TradeHouse:
                case BuildingType.Temple:
                    return 2;
                case BuildingType.Castle:
                case BuildingType.Sanctuary:
                    return faction == FactionType.Yetis ? 4 : 3;
                default:
                    return 0;
            }
        }

        private static bool IsOwnBuilding(MapField field, Guid playerId)
        {
            return field.Owner == playerId && field.Building != BuildingType.NotAsigned;
        }

        private static List<MapField> OwnBuildings(RENRATROMap map, Guid playerId)
        {
            return map.FieldsAsList.Where(f => IsOwnBuilding(f, playerId)).ToList();
        }

        /// <summary>An empty land field of a base terrain, or of the player's own (e.g. an empty ice hex for Ice factions).</summary>
        private static bool IsOpenField(Player player, MapField field)
        {
            return field.Color != FieldColor.River && field.Owner == Guid.Empty && field.Building == BuildingType.NotAsigned
                && (IsBaseColor(field.Color) || field.Color == player.Homefield);
        }

        /// <summary>Adjacent land fields plus the fields across a built bridge (Locked false on either end).</summary>
        private static IEnumerable<int> DirectNeighbors(RENRATROMap map, MapField field)
        {
            foreach (int id in field.NeighborIds.Where(id => map.FieldsAsList[id].Color != FieldColor.River))
            {
                yield return id;
            }
            foreach (int id in field.BridgesIds)
            {
                if ((field.Locked.TryGetValue(id, out bool locked) && !locked)
                    || (map.FieldsAsList[id].Locked.TryGetValue(field.Id, out bool back) && !back))
                {
                    yield return id;
                }
            }
        }

        /// <summary>CurrentBoat, plus the held bonus tile's BoatBonus during the action phase (not for Dwarves/Fakirs, nor once passed).</summary>
        private static int ShippingLevel(Game game, Player player)
        {
            int level = player.CurrentBoat;
            int scroll = player.CurrentRoundScrollIndex;
            if (game.GamePhase == GamePhases.PlayGame && !player.HasPassed && player.Faction != FactionType.Dwarves
                && player.Faction != FactionType.Fakirs && scroll >= 0 && scroll < game.RoundScrolls.Count)
            {
                level += game.RoundScrolls[scroll].BoatBonus;
            }
            return level;
        }

        /// <summary>Land fields reached from the buildings over at most level river cells.</summary>
        private static HashSet<int> ShippingReach(RENRATROMap map, List<MapField> own, int level)
        {
            var result = new HashSet<int>();
            List<int> frontier = own.SelectMany(f => f.NeighborIds).Where(id => map.FieldsAsList[id].Color == FieldColor.River).Distinct().ToList();
            var seen = new HashSet<int>(frontier);
            for (int crossed = 1; crossed <= level && frontier.Count > 0; crossed++)
            {
                var next = new List<int>();
                foreach (int id in frontier.SelectMany(r => map.FieldsAsList[r].NeighborIds))
                {
                    if (map.FieldsAsList[id].Color != FieldColor.River)
                    {
                        result.Add(id);
                    }
                    else if (seen.Add(id))
                    {
                        next.Add(id);
                    }
                }
                frontier = next;
            }
            return result;
        }

        /// <summary>Free fields reachable by adjacency, built bridges and shipping (not teleport).</summary>
        private static List<int> FieldsInReach(Game game, Player player)
        {
            RENRATROMap map = game.Map;
            List<MapField> own = OwnBuildings(map, player.Id);
            HashSet<int> reach = ShippingReach(map, own, ShippingLevel(game, player));
            reach.UnionWith(own.SelectMany(f => DirectNeighbors(map, f)));
            return reach.Where(id => IsOpenField(player, map.FieldsAsList[id])).OrderBy(id => id).ToList();
        }

        /// <summary>
        /// The player's buildings by connected group (field id to the group's first field id): adjacency, built
        /// bridges, and river cells the player owns (a used Mermaid connection) link them.
        /// </summary>
        internal static Dictionary<int, int> BuildingGroups(RENRATROMap map, Guid playerId)
        {
            var groups = new Dictionary<int, int>();
            foreach (MapField start in OwnBuildings(map, playerId).Where(f => !groups.ContainsKey(f.Id)))
            {
                groups[start.Id] = start.Id;
                var open = new Stack<MapField>();
                open.Push(start);
                while (open.Count > 0)
                {
                    MapField field = open.Pop();
                    IEnumerable<int> linked = DirectNeighbors(map, field).Concat(field.NeighborIds
                        .Select(id => map.FieldsAsList[id]).Where(r => r.Color == FieldColor.River && r.Owner == playerId)
                        .SelectMany(r => r.NeighborIds));
                    foreach (MapField next in linked.Select(id => map.FieldsAsList[id]).Where(f => IsOwnBuilding(f, playerId) && !groups.ContainsKey(f.Id)))
                    {
                        groups[next.Id] = start.Id;
                        open.Push(next);
                    }
                }
            }
            return groups;
        }
    }
}
