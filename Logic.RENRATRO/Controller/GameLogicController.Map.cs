using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Map;
using garvoVo.Logic.RENRATRO.Model.Preconditions;
using garvoVo.Logic.RENRATRO.Model.Rounds;

namespace garvoVo.Logic.RENRATRO.Controller
{
    /// <summary>
    /// The actions on the map: terraform and build, upgrades, shipping and spade upgrades, bridges, the favour tiles
    /// of temples and sanctuaries, the strongholds' effects, and the power offered to the neighbours of each build.
    /// <para>
    /// Decisions, each kept in RoundDescription.ActionToComplete for RoundDescription.CurrentPlayerID and asked again by
    /// AskMapDecision: a field to transform (TerraformAction: one out of plain reach confirmed by InteractionTeleport,
    /// then its colour; TerraformToColorAction: Giants to Wasteland, Nomads' sandstorm to Desert), a field to upgrade
    /// (UpgradeBuildingAction), a free dwelling's field (TerraformToColorAction of Type PlaceHouse: Witches' ride), the two ends of a bridge (Type PlaceBridge), favour
    /// tiles (ChooseMiracleAction) and yes/no offers (OptionalAction: a dwelling on the transformed field, more of the
    /// free spades, power from a neighbour's build, the Shapeshifters' token). An action's choices come first; then the
    /// neighbours of what it built are offered power (RoundDescription.BuiltFields) and the action ends (FinishAction).
    /// A refused answer changes nothing and asks again (AskCurrentDecision, which in the action phase tries AskMapDecision first).
    /// </para>
    /// <para>
    /// The stronghold adds the faction's special action to Player.AdditionalActions (Marker FactionAction, where the
    /// client and MasterActions find it; RequestSpecialAction acts by the faction): Witches PlaceHouse (BeginFreeDwelling
    /// on Forest), Swarmlings an UpgradeBuildingAction to TradeHouse (BeginFreeUpgradeToTradeHouse), Giants a
    /// TerraformToColorAction to Wasteland with 2 free spades (BeginTerraform), Nomads a TerraformToColorAction to Desert
    /// (BeginSandstorm), Auren an EarnChosenCultAction of 2, Chaos Magicians Type DoubleAction.
    /// </para>
    /// </summary>
    public partial class GameLogicController
    {
        private const string LeechOffer = "Optional_EarnNeighboringMana";
        private const string DwellingOffer = "OptionalPlaceHouse";
        private const string SpadesOffer = "OptionalAdditionalTerraform";
        private const string TokenOffer = "Optional_EarnSyphonToken";

        // Most buildings of a kind on the map, by BuildingType (House..Sanctuary).
        private static readonly int[] MaxBuildings = { 8, 4, 3, 1, 1 };

        // FAV1..FAV12 (Player.ClaimedMiracles 0..11): cult steps and income. FAV5 lowers the town power to 6, FAV6 is an
        // action, FAV10 and FAV11 add VP triggers per trading house and dwelling built (see Built), FAV12 pays on passing.
        private static readonly (RessourceType Cult, int Steps, Dictionary<RessourceType, int> Income)[] Miracles =
        {
            (RessourceType.Fire, 3, null), (RessourceType.Water, 3, null), (RessourceType.Earth, 3, null), (RessourceType.Air, 3, null),
            (RessourceType.Fire, 2, null), (RessourceType.Water, 2, null),
            (RessourceType.Earth, 2, new Dictionary<RessourceType, int> { { RessourceType.Worker, 1 }, { RessourceType.ManaBlack, 1 } }),
            (RessourceType.Air, 2, new Dictionary<RessourceType, int> { { RessourceType.ManaBlack, 4 } }),
            (RessourceType.Fire, 1, new Dictionary<RessourceType, int> { { RessourceType.Coin, 3 } }),
            (RessourceType.Water, 1, null), (RessourceType.Earth, 1, null), (RessourceType.Air, 1, null)
        };

        // VP during the round per spade (no building) or building built, by round scoring tile (Game.RoundBonuses: 0..8 = SCORE1..SCORE9).
        private static readonly (int Tile, BuildingType? Building, int Vp)[] RoundVps =
        {
            (0, null, 2), (2, BuildingType.House, 2), (4, BuildingType.House, 2), (5, BuildingType.TradeHouse, 3), (7, BuildingType.TradeHouse, 3),
            (3, BuildingType.Castle, 5), (3, BuildingType.Sanctuary, 5), (6, BuildingType.Castle, 5), (6, BuildingType.Sanctuary, 5), (8, BuildingType.Temple, 4)
        };

        /// <summary>Terraform and build: a field in reach (RequestCompleteChooseInteger), then for a TerraformAction its colour (RequestCompleteChooseColor).</summary>
        public static void RequestTerraform(Game game, Guid playerId, IRENRATROMessageManager mm)
        {
            Player player = MayAct(game, playerId) ? game.Players[playerId] : null;
            if (player != null && TryFireIceTerraform(game, player, mm))
            {
                return;
            }
            if (player?.TerraformAction == null)
            {
                AskCurrentDecision(game, mm);
                return;
            }
            BeginTerraform(game, player, 0, true, mm);
        }

        /// <summary>Upgrade a building to buildingType: the field is chosen next (RequestCompleteChooseInteger).</summary>
        public static void RequestUpgradeBuilding(Game game, Guid playerId, BuildingType buildingType, IRENRATROMessageManager mm)
        {
            Player player = MayAct(game, playerId) ? game.Players[playerId] : null;
            UpgradeBuildingAction upgrade = player == null ? null : new[] { player.BuildTradeHouseAction, player.BuildTempleAction, player.BuildCastleAction, player.BuildSanctuaryAction }
                .OfType<UpgradeBuildingAction>().FirstOrDefault(a => a.ToBuilding == buildingType);
            BuildingType from = UpgradedFrom(buildingType);
            if (upgrade == null || !CanHold(player, buildingType) || !player.OwnedFields.Any(id => game.Map.FieldsAsList[id].Building == from)
                || !Affordable(game, player, upgrade.PaymentDict))
            {
                AskCurrentDecision(game, mm);
                return;
            }
            Await(game, playerId, upgrade.CopyAction());
            mm.InteractionChoseBuildingToUpgrade(playerId, from, buildingType);
        }

        /// <summary>One shipping level more: its cost, and 2, 3, 4 (Mermaids up to 5) VP for the 1st, 2nd, 3rd upgrade.</summary>
        public static void RequestUpgradeShip(Game game, Guid playerId, IRENRATROMessageManager mm)
        {
            Player player = MayAct(game, playerId) ? game.Players[playerId] : null;
            if (player == null || !CanShip(player) || !Pay(game, player, player.UpgradeBoatActions[player.CurrentBoat - player.MinBoat].PaymentDict, IncomeSource.BoatLevel, mm))
            {
                AskCurrentDecision(game, mm);
                return;
            }
            AdvanceShipping(player, mm);
            FinishAction(game, player, mm);
        }

        /// <summary>One worker less per spade, down to the faction's lowest: its cost, 6 VP.</summary>
        public static void RequestUpgradeShovel(Game game, Guid playerId, IRENRATROMessageManager mm)
        {
            Player player = MayAct(game, playerId) ? game.Players[playerId] : null;
            if (player?.UpgradeShovelAction == null || player.ShovelWorkerCost <= player.MinShovelWorkerCost
                || !Pay(game, player, player.UpgradeShovelAction.PaymentDict, IncomeSource.ShovelLevel, mm))
            {
                AskCurrentDecision(game, mm);
                return;
            }
            player.ShovelWorkerCost--;
            mm.DisplayShovelUpgraded(playerId, player.ShovelWorkerCost);
            AddScore(player, 6, IncomeSource.ShovelLevel, mm);
            FinishAction(game, player, mm);
        }

        /// <summary>The two ends of the pending bridge: a free bridge spot with the player's building on one end, 3 bridges at most.</summary>
        public static void RequestCompleteChooseInteger2(Game game, int chosenInteger1, int chosenInteger2, Guid playerId, IRENRATROMessageManager mm)
        {
            RENRATROActionBase pending = Pending<RENRATROActionBase>(game, playerId);
            List<MapField> fields = game.Map.FieldsAsList;
            MapField from = chosenInteger1 >= 0 && chosenInteger1 < fields.Count ? fields[chosenInteger1] : null;
            MapField to = chosenInteger2 >= 0 && chosenInteger2 < fields.Count ? fields[chosenInteger2] : null;
            Player player = pending?.Type == ActionType.PlaceBridge ? game.Players[playerId] : null;
            if (player == null || from == null || to == null || !from.Locked.TryGetValue(to.Id, out bool unbuilt) || !unbuilt
                || from.Owner != playerId && to.Owner != playerId || player.Ressources[(int)RessourceType.BuiltBridges] >= 3)
            {
                AskCurrentDecision(game, mm);
                return;
            }
            from.Locked[to.Id] = false;
            to.Locked[from.Id] = false;
            player.Ressources[(int)RessourceType.BuiltBridges]++;
            mm.DisplayBridgePlaced(playerId, from.Id, to.Id);
            if (!NextFreeBridge(game, player, pending.Marker == MarkerType.FactionAction ? 1 : 0, mm))
            {
                EndMapAction(game, mm);
            }
        }

        /// <summary>
        /// Yes or no to the pending offer: power from a neighbour's build (VP = power - 1), a dwelling on the field just
        /// transformed (paid), the rest of the free spades on another field, the Shapeshifters' token for 1 VP.
        /// </summary>
        public static void RequestCompleteChooseBoolean(Game game, bool boolean, Guid playerId, IRENRATROMessageManager mm)
        {
            OptionalAction offer = Pending<OptionalAction>(game, playerId);
            Player player = offer == null ? null : game.Players[playerId];
            switch (offer?.LocaString)
            {
                case LeechOffer:
                    if (boolean)
                    {
                        TakePower(game, player, ((EarnNeighboringManaAction)offer.Action).RessourceDict[RessourceType.ManaBlack], mm);
                    }
                    OfferPower(game, mm);
                    return;
                case DwellingOffer:
                    if (boolean && !CanBuildDwelling(game, player))
                    {
                        break;
                    }
                    if (boolean)
                    {
                        Pay(game, player, player.BuildHouseAction.PaymentDict, IncomeSource.HouseLevel, mm);
                        BuildDwelling(game, player, game.Map.FieldsAsList[offer.LocaValue], mm);
                    }
                    ContinueSpades(game, player, boolean ? WithSpades(offer.Action, FreeSpades(offer.Action), true) : offer.Action, mm);
                    return;
                case SpadesOffer:
                    if (boolean)
                    {
                        AskTerraformField(game, player, offer.Action, mm);
                    }
                    else
                    {
                        EndMapAction(game, mm);
                    }
                    return;
                case TokenOffer:
                    if (boolean)
                    {
                        AddScore(player, -1, IncomeSource.GroundGain, mm);
                        player.Ressources[(int)RessourceType.ManaRed]++;
                        mm.DisplayEarnNewManaToken(playerId, 1);
                    }
                    OfferPower(game, mm);
                    return;
            }
            if (offer != null && TryFireIceOptional(game, player, offer, boolean, mm))
            {
                return;
            }
            AskCurrentDecision(game, mm);
        }

        /// <summary>Spades to use now (a power action, scroll or faction action): a field, its colour, maybe a paid dwelling there.</summary>
        internal static void BeginTerraform(Game game, Player player, int freeSpades, bool mayBuild, IRENRATROMessageManager mm)
        {
            if (TrySpadesWithoutTransform(game, player, freeSpades, mm))
            {
                return;
            }
            AskTerraformField(game, player, WithSpades(player.TerraformAction, freeSpades, !mayBuild), mm);
        }

        /// <summary>Two fields for a bridge (RequestCompleteChooseInteger2); the action's cost is paid already.</summary>
        internal static void BeginPlaceBridge(Game game, Player player, IRENRATROMessageManager mm)
        {
            Await(game, player.Id, new RENRATROActionBase { Type = ActionType.PlaceBridge });
            mm.InteractionPlaceBridge(player.Id);
        }

        /// <summary>Witches' ride: a free dwelling on any free field of that colour, out of reach too, no transform.</summary>
        internal static void BeginFreeDwelling(Game game, Player player, FieldColor onColor, IRENRATROMessageManager mm)
        {
            Await(game, player.Id, new TerraformToColorAction { Type = ActionType.PlaceHouse, TargetColor = onColor });
            mm.InteractionPlaceHouseFreely(player.Id);
        }

        /// <summary>Swarmlings' stronghold action: a dwelling upgraded to a trading house for free.</summary>
        internal static void BeginFreeUpgradeToTradeHouse(Game game, Player player, IRENRATROMessageManager mm)
        {
            Await(game, player.Id, new UpgradeBuildingAction { ToBuilding = BuildingType.TradeHouse });
            mm.InteractionChoseBuildingToUpgrade(player.Id, BuildingType.House, BuildingType.TradeHouse);
        }

        /// <summary>Nomads' sandstorm: a field right next to an own building (not over a bridge) turns to Desert for free; a paid dwelling may follow.</summary>
        internal static void BeginSandstorm(Game game, Player player, IRENRATROMessageManager mm)
        {
            AskTerraformField(game, player, new TerraformToColorAction { TargetColor = FieldColor.Desert }, mm);
        }

        /// <summary>The action phase's answer to a pending field or favour tile choice; false when refused (nothing changed).</summary>
        private static bool TryCompleteMapInteger(Game game, int value, Guid playerId, IRENRATROMessageManager mm)
        {
            RENRATROActionBase pending = Pending<RENRATROActionBase>(game, playerId);
            MapField field = value >= 0 && value < game.Map.FieldsAsList.Count ? game.Map.FieldsAsList[value] : null;
            Player player = pending == null ? null : game.Players[playerId];
            switch (pending)
            {
                case ChooseMiracleAction miracles when MiracleAvailable(game, player, value):
                    TakeMiracle(game, player, value, mm);
                    AskMiracles(game, player, miracles.Amount - 1, mm);
                    return true;
                case UpgradeBuildingAction upgrade when field != null:
                    return TryUpgrade(game, player, upgrade, field, mm);
                case TerraformAction terraform when field != null && InReach(game, player, terraform, field, out bool teleport):
                    if (terraform.Teleport && !teleport)
                    {
                        return false;
                    }
                    if (teleport && !terraform.Teleport)
                    {
                        // Out of plain reach: the tunnelling / carpet flight is asked and answered with a field first.
                        (terraform.TargetField, terraform.Teleport) = (-1, true);
                        mm.InteractionTeleport(playerId);
                        return true;
                    }
                    if (terraform.Teleport && terraform.TargetColor != FieldColor.None)
                    {
                        // The colour came with the first field (a person's terraform screen): the field reached takes it.
                        terraform.Teleport = false;
                        terraform.Teleport = !TryTransform(game, player, terraform, field, terraform.TargetColor, mm);
                        return !terraform.Teleport;
                    }
                    (terraform.TargetField, terraform.Teleport) = (field.Id, false);
                    mm.InteractionChooseTerraformColor(playerId, field.Id, terraform.FreeAmount, terraform.EndOfRound);
                    return true;
                case TerraformToColorAction dwelling when dwelling.Type == ActionType.PlaceHouse:
                    if (field == null || field.Color != dwelling.TargetColor || !IsFree(field) || !CanHold(player, BuildingType.House))
                    {
                        return false;
                    }
                    BuildDwelling(game, player, field, mm);
                    EndMapAction(game, mm);
                    return true;
                case TerraformToColorAction volcano when field != null && volcano.TargetColor == FieldColor.Volcano && field.Color != FieldColor.Volcano:
                    return TryVolcano(game, player, volcano, field, mm);
                case TerraformToColorAction toColor when field != null:
                    return TryTransform(game, player, toColor, field, toColor.TargetColor, mm);
            }
            return pending != null && (TryCompleteTownInteger(game, player, pending, value, mm) || TryCompleteFireIceInteger(game, player, pending, value, mm));
        }

        /// <summary>The colour for the field chosen for the pending TerraformAction; false when refused (nothing changed).</summary>
        private static bool TryCompleteMapColor(Game game, FieldColor color, Guid playerId, IRENRATROMessageManager mm)
        {
            TerraformAction pending = Pending<TerraformAction>(game, playerId);
            if (pending != null && pending.Teleport && pending.TargetField < 0)
            {
                // Sent with the field out of plain reach: kept for the field that tunnelling / carpet flight reaches.
                pending.TargetColor = color;
                return true;
            }
            return pending == null ? TryFireIceColor(game, color, playerId, mm) : pending.TargetField >= 0
                && TryTransform(game, game.Players[playerId], pending, game.Map.FieldsAsList[pending.TargetField], color, mm);
        }

        /// <summary>Asks again a pending choice of this file the turn's general handling doesn't know; false for the others.</summary>
        private static bool AskMapDecision(Game game, IRENRATROMessageManager mm)
        {
            Guid chooser = game.RoundDescription.CurrentPlayerID;
            switch (game.RoundDescription.ActionToComplete)
            {
                case TerraformToColorAction dwelling when dwelling.Type == ActionType.PlaceHouse:
                    mm.InteractionPlaceHouseFreely(chooser);
                    return true;
                case TerraformAction terraform when terraform.Teleport:
                    mm.InteractionTeleport(chooser);
                    return true;
                case UpgradeBuildingAction upgrade:
                    mm.InteractionChoseBuildingToUpgrade(chooser, UpgradedFrom(upgrade.ToBuilding), upgrade.ToBuilding);
                    return true;
                case ChooseMiracleAction _:
                    mm.InteractionChoseMiracle(chooser);
                    return true;
                case RENRATROActionBase bridge when bridge.Type == ActionType.PlaceBridge:
                    mm.InteractionPlaceBridge(chooser);
                    return true;
            }
            return AskTownDecision(game, mm) || AskFireIceDecision(game, mm);
        }

        /// <summary>
        /// Transforms field to color with the pending action's spades (the free ones first, then workers per spade level,
        /// Darklings a priest each; Giants 2 spades, sandstorm none), plus tunnelling / carpet flight when out of plain
        /// reach; or, on a field of the home colour, builds the dwelling. False when refused (nothing changed).
        /// </summary>
        private static bool TryTransform(Game game, Player player, RENRATROActionBase action, MapField field, FieldColor color, IRENRATROMessageManager mm)
        {
            bool noBuild = NoBuild(action), sandstorm = IsSandstorm(player, action), build = field.Color == color;
            int free = FreeSpades(action);
            int spades = build || sandstorm ? 0 : action is TerraformToColorAction giants ? giants.ShovelCost
                : color == FieldColor.Ice && player.Homefield != FieldColor.Ice ? MapController.NotTransformable : MapController.GetTerraformSteps(color, field.Color, game);
            int paid = Math.Max(0, spades - free);
            bool reach = InReach(game, player, action, field, out bool teleport);
            Dictionary<RessourceType, int> cost = Sum(paid == 0 ? null : player.Faction == FactionType.Darklings
                    ? new Dictionary<RessourceType, int> { { RessourceType.Priest, paid } }
                    : new Dictionary<RessourceType, int> { { RessourceType.Worker, paid * player.ShovelWorkerCost } },
                teleport ? player.TeleportCost : null, build ? player.BuildHouseAction.PaymentDict : null);
            if (!reach || spades >= MapController.NotTransformable || noBuild && paid > 0 || !Affordable(game, player, cost)
                || build && (sandstorm || noBuild || color != HomeColor(game, player) || !CanHold(player, BuildingType.House)))
            {
                return false;
            }
            if (cost.Count > 0)
            {
                Pay(game, player, cost, build ? IncomeSource.HouseLevel : IncomeSource.Terraform, mm);
            }
            if (teleport)
            {
                AddScore(player, 4, IncomeSource.GroundGain, mm);
            }
            RENRATROActionBase rest = WithSpades(action, Math.Max(0, free - spades), noBuild || build || teleport);
            if (build)
            {
                BuildDwelling(game, player, field, mm);
                ContinueSpades(game, player, rest, mm);
                return true;
            }
            field.Color = color;
            mm.DisplayTerraformField(field.Id, color);
            SpadeBonus(game, player, spades, player.Faction == FactionType.Darklings ? paid : 0, mm);
            if (!noBuild && color == HomeColor(game, player) && CanBuildDwelling(game, player))
            {
                Await(game, player.Id, new OptionalAction { LocaString = DwellingOffer, LocaValue = field.Id, Action = rest });
                mm.InteractionOptional(player.Id, DwellingOffer, field.Id);
            }
            else
            {
                ContinueSpades(game, player, rest, mm);
            }
            return true;
        }

        /// <summary>VP and power for spades used: Halflings 1 VP each, Darklings 2 VP per priest, Alchemists with stronghold 2 PW each, the round's tile.</summary>
        private static void SpadeBonus(Game game, Player player, int spades, int priests, IRENRATROMessageManager mm)
        {
            AddScore(player, (player.Faction == FactionType.Halflings ? spades : 0) + 2 * priests, IncomeSource.GroundGain, mm);
            if (player.Faction == FactionType.Alchemists && player.Ressources[(int)RessourceType.CastleCounter] > 0 && spades > 0)
            {
                Earn(player, new Dictionary<RessourceType, int> { { RessourceType.ManaBlack, 2 * spades } }, IncomeSource.GroundGain, mm);
            }
            AddScore(player, spades * RoundVp(game, null), IncomeSource.Round, mm);
        }

        /// <summary>With free spades left and a field in reach, asks whether to use them on another field; else the action's end.</summary>
        private static void ContinueSpades(Game game, Player player, RENRATROActionBase rest, IRENRATROMessageManager mm)
        {
            MapController.SetOpenFieldsInRange(game, player, false);
            if (FreeSpades(rest) == 0 || player.OpenFieldsInRange.Count == 0)
            {
                EndMapAction(game, mm);
                return;
            }
            Await(game, player.Id, new OptionalAction { LocaString = SpadesOffer, LocaValue = FreeSpades(rest), Action = rest });
            mm.InteractionOptional(player.Id, SpadesOffer, FreeSpades(rest));
        }

        /// <summary>Upgrades the player's field to the pending building, the trading house's coins doubled without foreign neighbours.</summary>
        private static bool TryUpgrade(Game game, Player player, UpgradeBuildingAction upgrade, MapField field, IRENRATROMessageManager mm)
        {
            BuildingType to = upgrade.ToBuilding;
            var cost = new Dictionary<RessourceType, int>(upgrade.PaymentDict);
            if (upgrade.NoNeighborCoinCost > 0 && MapController.GetForeignNeighbors(game, field.Id, true).Count == 0)
            {
                cost[RessourceType.Coin] = cost.GetValueOrDefault(RessourceType.Coin) + upgrade.NoNeighborCoinCost;
            }
            if (field.Owner != player.Id || field.Building != UpgradedFrom(to) || !CanHold(player, to) || !Affordable(game, player, cost))
            {
                return false;
            }
            if (cost.Count > 0)
            {
                Pay(game, player, cost, IncomeSource.HouseLevel + (int)to, mm);
            }
            player.Ressources[(int)RessourceType.HouseCounter + (int)field.Building]--;
            player.Ressources[(int)RessourceType.HouseCounter + (int)to]++;
            field.Building = to;
            mm.DisplayPlaceBuilding(player.Id, field.Id, to);
            Built(game, player, field, mm);
            if (to == BuildingType.Temple || to == BuildingType.Sanctuary)
            {
                AskMiracles(game, player, player.Faction == FactionType.ChaosMagicians ? 2 : 1, mm);
            }
            else if (to == BuildingType.Castle)
            {
                Stronghold(game, player, mm);
            }
            else
            {
                EndMapAction(game, mm);
            }
            return true;
        }

        /// <summary>The stronghold's one-time effect and special action; then the Auren's favour tile or the Halflings' 3 spades.</summary>
        private static void Stronghold(Game game, Player player, IRENRATROMessageManager mm)
        {
            int[] r = player.Ressources;
            switch (player.Faction)
            {
                case FactionType.Alchemists:
                    Earn(player, new Dictionary<RessourceType, int> { { RessourceType.ManaBlack, 12 } }, IncomeSource.CastleLevel, mm);
                    break;
                case FactionType.Cultists:
                    AddScore(player, 7, IncomeSource.CastleLevel, mm);
                    break;
                case FactionType.Mermaids when CanShip(player):
                    AdvanceShipping(player, mm);
                    break;
                case FactionType.Darklings:
                    int priests = Math.Min(3, Math.Min(r[(int)RessourceType.Worker], r[(int)RessourceType.PriestsOwned] - r[(int)RessourceType.Priest]));
                    if (priests > 0)
                    {
                        Pay(game, player, new Dictionary<RessourceType, int> { { RessourceType.Worker, priests } }, IncomeSource.CastleLevel, mm);
                        Earn(player, new Dictionary<RessourceType, int> { { RessourceType.Priest, priests } }, IncomeSource.CastleLevel, mm);
                    }
                    break;
                case FactionType.Dwarves:
                    player.TeleportCost = new Dictionary<RessourceType, int> { { RessourceType.Worker, 1 } };
                    mm.DisplayNewTeleportCost(player.Id, player.TeleportCost);
                    break;
                case FactionType.Fakirs:
                    player.TeleportRange++;
                    mm.DisplayNewTeleportRange(player.Id, player.TeleportRange);
                    break;
            }
            RENRATROActionBase action = StrongholdAction(player.Faction);
            if (action != null)
            {
                action.Marker = MarkerType.FactionAction;
                player.AdditionalActions.Add(action);
                mm.DisplayAddPlayerAction(player.Id, action);
            }
            if (player.Faction == FactionType.Auren)
            {
                AskMiracles(game, player, 1, mm);
            }
            else if (player.Faction == FactionType.Halflings)
            {
                BeginTerraform(game, player, 3, true, mm);
            }
            else if (!FireIceStronghold(game, player, mm))
            {
                EndMapAction(game, mm);
            }
        }

        private static RENRATROActionBase StrongholdAction(FactionType faction)
        {
            switch (faction)
            {
                case FactionType.Witches:
                    return new RENRATROActionBase { Type = ActionType.PlaceHouse };
                case FactionType.Swarmlings:
                    return new UpgradeBuildingAction { ToBuilding = BuildingType.TradeHouse };
                case FactionType.Giants:
                    return new TerraformToColorAction { TargetColor = FieldColor.Wasteland, ShovelCost = 2, FreeShovels = 2 };
                case FactionType.Nomads:
                    return new TerraformToColorAction { TargetColor = FieldColor.Desert };
                case FactionType.Auren:
                    return new EarnChosenCultAction { Amount = 2 };
                case FactionType.ChaosMagicians:
                    return new RENRATROActionBase { Type = ActionType.DoubleAction };
                default:
                    return null;
            }
        }

        /// <summary>Asks for a favour tile while amount are due and one is left for the player; else the action's end.</summary>
        private static void AskMiracles(Game game, Player player, int amount, IRENRATROMessageManager mm)
        {
            if (amount > 0 && Enumerable.Range(0, Miracles.Length).Any(i => MiracleAvailable(game, player, i)))
            {
                Await(game, player.Id, new ChooseMiracleAction { Amount = amount });
                mm.InteractionChoseMiracle(player.Id);
            }
            else
            {
                EndMapAction(game, mm);
            }
        }

        /// <summary>Not held by the player, and a copy left (FAV1..FAV4 one, the others three).</summary>
        private static bool MiracleAvailable(Game game, Player player, int index)
        {
            return index >= 0 && index < Miracles.Length && !player.ClaimedMiracles.Contains(index)
                && game.Players.Values.Count(p => p.ClaimedMiracles.Contains(index)) < (index < 4 ? 1 : 3);
        }

        /// <summary>The favour tile's cult steps, income (AdditionalIncomeActions), town power (FAV5) and action (FAV6).</summary>
        private static void TakeMiracle(Game game, Player player, int index, IRENRATROMessageManager mm)
        {
            (RessourceType cult, int steps, Dictionary<RessourceType, int> income) = Miracles[index];
            player.ClaimedMiracles.Add(index);
            mm.DisplayClaimedMiracle(player.Id, index);
            AdvanceCult(game, player, cult, steps, mm);
            if (income != null)
            {
                var action = new EarnRessourceAction { RessourceDict = new Dictionary<RessourceType, int>(income) };
                player.AdditionalIncomeActions.Add(action);
                mm.DisplayAddIncomeAction(player.Id, action);
            }
            if (index == 4)
            {
                player.CityCost = 6;
                mm.DisplayChangeCityCost(player.Id, player.CityCost);
            }
            if (index == 5)
            {
                var action = new EarnChosenCultAction { Amount = 1, Marker = MarkerType.MiracleAction };
                player.AdditionalActions.Add(action);
                mm.DisplayAddPlayerAction(player.Id, action);
            }
            if (index == 9 || index == 10)
            {
                AddTrigger(player, index == 10 ? ActionType.PlaceHouse : ActionType.UpgradeBuilding, new EarnScoreAction
                {
                    Amount = index == 10 ? 2 : 3, Building = index == 10 ? BuildingType.House : BuildingType.TradeHouse,
                    Source = IncomeSource.Feat_1 + index, Marker = MarkerType.MiracleAction
                }, mm);
            }
        }

        private static void BuildDwelling(Game game, Player player, MapField field, IRENRATROMessageManager mm)
        {
            field.Owner = player.Id;
            field.Building = BuildingType.House;
            player.OwnedFields.Add(field.Id);
            player.Ressources[(int)RessourceType.HouseCounter]++;
            mm.DisplayPlaceBuilding(player.Id, field.Id, BuildingType.House);
            Built(game, player, field, mm);
        }

        /// <summary>
        /// A building placed or upgraded: VP of the player's triggers for it (FAV11 dwelling, FAV10 trading house) and of
        /// the round's tile; its neighbours get an offer later.
        /// </summary>
        private static void Built(Game game, Player player, MapField field, IRENRATROMessageManager mm)
        {
            ActionType type = field.Building == BuildingType.House ? ActionType.PlaceHouse : ActionType.UpgradeBuilding;
            if (player.ActionTypeTriggers.TryGetValue(type, out List<RENRATROActionBase> triggers))
            {
                foreach (EarnScoreAction score in triggers.OfType<EarnScoreAction>().Where(t => t.Building == field.Building))
                {
                    AddScore(player, score.Amount, score.Source, mm);
                }
            }
            AddScore(player, RoundVp(game, field.Building), IncomeSource.Round, mm);
            game.RoundDescription.BuiltFields.Add(field.Id);
        }

        /// <summary>An action run each time the player performs one of type (Player.ActionTypeTriggers).</summary>
        private static void AddTrigger(Player player, ActionType type, RENRATROActionBase action, IRENRATROMessageManager mm)
        {
            if (!player.ActionTypeTriggers.TryGetValue(type, out List<RENRATROActionBase> triggers))
            {
                triggers = new List<RENRATROActionBase>();
                player.ActionTypeTriggers[type] = triggers;
            }
            triggers.Add(action);
            mm.DisplayAddActionTypeTrigger(player.Id, type, action);
        }

        /// <summary>Ends all of the player's triggers (Player.ActionTypeTriggers), one DisplayRemoveActionTypeTrigger per action type.</summary>
        private static void RemoveTriggers(Player player, IRENRATROMessageManager mm)
        {
            foreach (KeyValuePair<ActionType, List<RENRATROActionBase>> pair in player.ActionTypeTriggers.Where(p => p.Value?.Count > 0).ToList())
            {
                mm.DisplayRemoveActionTypeTrigger(player.Id, pair.Key, pair.Value);
            }
            player.ActionTypeTriggers.Clear();
        }

        /// <summary>The action's own choices are made: a town founded now is asked for (Towns), its builds' neighbours are offered power, then it ends.</summary>
        private static void EndMapAction(Game game, IRENRATROMessageManager mm)
        {
            if (AskTown(game, game.Players[game.CurrentPlayer], false, mm))
            {
                return;
            }
            game.RoundDescription.CurrentPlayerID = game.CurrentPlayer;
            OfferPower(game, mm);
        }

        /// <summary>
        /// For each field of RoundDescription.BuiltFields, the other players in turn order after the builder (the last one
        /// asked is RoundDescription.CurrentPlayerID) are offered the power of their buildings next to it, capped by their
        /// bowls and VP. Refused by the preference against the builder's faction; taken when it costs at most
        /// ScoreSacrificeForPower VP and ManualPower is off; else asked. When everyone has answered, Cultists advance a cult
        /// step of their choice if anyone took power, Shapeshifters may buy a token for 1 VP; both get 1 PW if all refused.
        /// </summary>
        private static void OfferPower(Game game, IRENRATROMessageManager mm)
        {
            RoundDescription round = game.RoundDescription;
            Player builder = game.Players[game.CurrentPlayer];
            int seat = game.PlayerOrder.IndexOf(builder.Id);
            List<Player> others = Enumerable.Range(1, game.PlayerOrder.Count - 1).Select(i => game.Players[game.PlayerOrder[(seat + i) % game.PlayerOrder.Count]]).ToList();
            while (round.BuiltFields.Count > 0)
            {
                int field = round.BuiltFields[0];
                if (round.CurrentPlayerID == builder.Id)
                {
                    round.AlreadyGettingMana = false;
                }
                foreach (Player other in others.Skip(others.FindIndex(p => p.Id == round.CurrentPlayerID) + 1))
                {
                    int gain = PowerOffered(game, field, other);
                    if (gain == 0 || other.RejectPowerFromCultist && builder.Faction == FactionType.Cultists
                        || other.RejectPowerFromShapeshifters && builder.Faction == FactionType.Shapeshifters)
                    {
                        continue;
                    }
                    if (other.ManualPower || gain - 1 > other.ScoreSacrificeForPower)
                    {
                        var offer = new OptionalAction
                        {
                            LocaString = LeechOffer, LocaValue = field,
                            Action = new EarnNeighboringManaAction { TargetField = field, RessourceDict = { { RessourceType.ManaBlack, gain } } }
                        };
                        offer.Preconditions.Add(new MinScorePrecondition { Amount = gain - 1 });
                        Await(game, other.Id, offer);
                        mm.InteractionOptional(other.Id, LeechOffer, field);
                        return;
                    }
                    TakePower(game, other, gain, mm);
                }
                round.BuiltFields.RemoveAt(0);
                round.CurrentPlayerID = builder.Id;
                bool offered = round.AlreadyGettingMana || others.Any(p => PowerOffered(game, field, p) > 0);
                if (!offered || builder.Faction != FactionType.Cultists && builder.Faction != FactionType.Shapeshifters)
                {
                    continue;
                }
                if (!round.AlreadyGettingMana)
                {
                    Earn(builder, new Dictionary<RessourceType, int> { { RessourceType.ManaBlack, 1 } }, IncomeSource.GroundGain, mm);
                }
                else if (builder.Faction == FactionType.Cultists)
                {
                    BeginEarnChosenCult(game, builder, 1, mm);
                    return;
                }
                else if (builder.Score >= 1)
                {
                    Await(game, builder.Id, new OptionalAction { LocaString = TokenOffer });
                    mm.InteractionOptional(builder.Id, TokenOffer, 0);
                    return;
                }
            }
            round.AlreadyGettingMana = false;
            FinishAction(game, builder, mm);
        }

        private static int PowerOffered(Game game, int field, Player player)
        {
            return Math.Min(MapController.GetGetManaGainNew(game.Map, field, player, false), (int)player.Score + 1);
        }

        private static void TakePower(Game game, Player player, int power, IRENRATROMessageManager mm)
        {
            AddScore(player, 1 - power, IncomeSource.None, mm);
            Earn(player, new Dictionary<RessourceType, int> { { RessourceType.ManaBlack, power } }, IncomeSource.None, mm);
            game.RoundDescription.AlreadyGettingMana = true;
        }

        private static void AskTerraformField(Game game, Player player, RENRATROActionBase action, IRENRATROMessageManager mm)
        {
            MapController.SetOpenFieldsInRange(game, player, false);
            Await(game, player.Id, action);
            mm.InteractionChooseTerraformField(player.Id, NoBuild(action));
        }

        /// <summary>
        /// The field is free and reachable for the pending transform: by adjacency, bridge or shipping, or (teleport) by
        /// tunnelling / carpet flight unless only free spades are left; the sandstorm's field right next to an own building.
        /// </summary>
        private static bool InReach(Game game, Player player, RENRATROActionBase action, MapField field, out bool teleport)
        {
            teleport = false;
            if (!IsFree(field))
            {
                return false;
            }
            if (IsSandstorm(player, action))
            {
                return player.OwnedFields.Any(id => game.Map.FieldsAsList[id].NeighborIds.Contains(field.Id));
            }
            teleport = !player.OpenFieldsInRange.Contains(field.Id);
            return !teleport || !NoBuild(action) && player.FieldsInTeleportRange.Contains(field.Id);
        }

        private static void Await(Game game, Guid chooser, RENRATROActionBase action)
        {
            game.RoundDescription.ActionToComplete = action;
            game.RoundDescription.CurrentPlayerID = chooser;
        }

        /// <summary>The pending action if it is a T and playerId's choice in the action phase; else null.</summary>
        private static T Pending<T>(Game game, Guid playerId) where T : RENRATROActionBase
        {
            return game.GamePhase == GamePhases.PlayGame && playerId == game.RoundDescription.CurrentPlayerID ? game.RoundDescription.ActionToComplete as T : null;
        }

        /// <summary>A copy of a transform action with free spades (none chosen yet); noBuild: only these, no dwelling.</summary>
        private static RENRATROActionBase WithSpades(RENRATROActionBase action, int free, bool noBuild)
        {
            RENRATROActionBase copy = action.CopyAction();
            if (copy is TerraformAction terraform)
            {
                (terraform.FreeAmount, terraform.EndOfRound, terraform.TargetField) = (free, noBuild, -1);
            }
            else if (copy is TerraformToColorAction toColor)
            {
                (toColor.FreeShovels, toColor.EndOfRound) = (free, noBuild);
            }
            return copy;
        }

        private static int FreeSpades(RENRATROActionBase action)
        {
            return action is TerraformAction terraform ? terraform.FreeAmount : ((TerraformToColorAction)action).FreeShovels;
        }

        private static bool NoBuild(RENRATROActionBase action)
        {
            return action is TerraformAction terraform ? terraform.EndOfRound : ((TerraformToColorAction)action).EndOfRound;
        }

        // The Nomads' transform actions are all sandstorms (their own TerraformAction is a plain one).
        private static bool IsSandstorm(Player player, RENRATROActionBase action)
        {
            return player.Faction == FactionType.Nomads && action is TerraformToColorAction;
        }

        internal static FieldColor HomeColor(Game game, Player player)
        {
            return player.Homefield == FieldColor.Colorless ? game.ColorToColorless : player.Homefield;
        }

        private static bool IsFree(MapField field)
        {
            return field.Color != FieldColor.River && field.Owner == Guid.Empty && field.Building == BuildingType.NotAsigned;
        }

        private static BuildingType UpgradedFrom(BuildingType building)
        {
            return building == BuildingType.TradeHouse ? BuildingType.House : building == BuildingType.Sanctuary ? BuildingType.Temple : BuildingType.TradeHouse;
        }

        internal static bool CanHold(Player player, BuildingType building)
        {
            return player.Ressources[(int)RessourceType.HouseCounter + (int)building] < MaxBuildings[(int)building];
        }

        private static bool CanBuildDwelling(Game game, Player player)
        {
            return CanHold(player, BuildingType.House) && Affordable(game, player, player.BuildHouseAction.PaymentDict);
        }

        private static bool CanShip(Player player)
        {
            return player.CurrentBoat - player.MinBoat < player.UpgradeBoatActions.Count;
        }

        private static void AdvanceShipping(Player player, IRENRATROMessageManager mm)
        {
            player.CurrentBoat++;
            mm.DisplayBoatUpgraded(player.Id, player.CurrentBoat);
            AddScore(player, player.CurrentBoat - player.MinBoat + 1, IncomeSource.BoatLevel, mm);
        }

        private static bool Affordable(Game game, Player player, Dictionary<RessourceType, int> cost)
        {
            return PreconditionController.CheckRessourceAndPowerCosts(game, player, cost, false);
        }

        private static int RoundVp(Game game, BuildingType? building)
        {
            int tile = game.RoundIndex >= 0 && game.RoundIndex < game.RoundBonuses.Count ? game.RoundBonuses[game.RoundIndex] : -1;
            return RoundVps.Where(v => v.Tile == tile && v.Building == building).Sum(v => v.Vp);
        }

        private static Dictionary<RessourceType, int> Sum(params Dictionary<RessourceType, int>[] costs)
        {
            var sum = new Dictionary<RessourceType, int>();
            foreach (KeyValuePair<RessourceType, int> pair in costs.Where(c => c != null).SelectMany(c => c))
            {
                sum[pair.Key] = sum.GetValueOrDefault(pair.Key) + pair.Value;
            }
            return sum;
        }
    }
}
