using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;
using garvoVo.Logic.RENRATRO.Model.Preconditions;

namespace garvoVo.Logic.RENRATRO.Controller.FactionCreators
{
    /// <summary>
    /// Gives a player a faction with its start values: home terrain, VP, resources, power bowls, cult positions,
    /// building costs, income per building count, shipping and spade tracks, tunnelling/carpet flight and abilities.
    /// </summary>
    public static class FactionCreator
    {
        // Per FactionType (0..19): home terrain; C, W, P, bowl I, bowl II, Fire, Water, Earth, Air;
        // W and C of dwelling, trading house, temple, stronghold, sanctuary.
        private static readonly (FieldColor Home, int[] Start, int[] Costs)[] Table =
        {
            (FieldColor.Forest, new[] { 15, 3, 0, 5, 7, 0, 0, 0, 2 }, new[] { 1, 2, 2, 3, 2, 5, 4, 6, 4, 6 }),
            (FieldColor.Forest, new[] { 15, 3, 0, 5, 7, 0, 1, 0, 1 }, new[] { 1, 2, 2, 3, 2, 5, 4, 6, 4, 8 }),
            (FieldColor.Fields, new[] { 15, 3, 0, 3, 9, 0, 0, 1, 1 }, new[] { 1, 2, 2, 3, 2, 5, 4, 8, 4, 6 }),
            (FieldColor.Fields, new[] { 15, 3, 0, 5, 7, 1, 0, 1, 0 }, new[] { 1, 2, 2, 3, 2, 5, 4, 8, 4, 8 }),
            (FieldColor.Swamp, new[] { 15, 3, 0, 5, 7, 1, 1, 0, 0 }, new[] { 1, 2, 2, 3, 2, 5, 4, 6, 4, 6 }),
            (FieldColor.Swamp, new[] { 15, 1, 1, 5, 7, 0, 1, 1, 0 }, new[] { 1, 2, 2, 3, 2, 5, 4, 6, 4, 10 }),
            (FieldColor.Mountain, new[] { 10, 2, 0, 3, 9, 0, 0, 0, 0 }, new[] { 1, 1, 1, 2, 1, 4, 3, 6, 3, 6 }),
            (FieldColor.Mountain, new[] { 15, 3, 0, 5, 7, 0, 0, 2, 0 }, new[] { 1, 2, 2, 3, 2, 5, 4, 6, 4, 6 }),
            (FieldColor.Lake, new[] { 15, 3, 0, 3, 9, 0, 2, 0, 0 }, new[] { 1, 2, 2, 3, 2, 5, 4, 6, 4, 8 }),
            (FieldColor.Lake, new[] { 20, 8, 0, 3, 9, 1, 1, 1, 1 }, new[] { 2, 3, 3, 4, 3, 6, 5, 8, 5, 8 }),
            (FieldColor.Wasteland, new[] { 15, 4, 0, 5, 7, 2, 0, 0, 0 }, new[] { 1, 2, 2, 3, 2, 5, 4, 4, 4, 8 }),
            (FieldColor.Wasteland, new[] { 15, 3, 0, 5, 7, 1, 0, 0, 1 }, new[] { 1, 2, 2, 3, 2, 5, 4, 6, 4, 6 }),
            (FieldColor.Desert, new[] { 15, 3, 0, 7, 5, 1, 0, 0, 1 }, new[] { 1, 2, 2, 3, 2, 5, 4, 10, 4, 6 }),
            (FieldColor.Desert, new[] { 15, 2, 0, 5, 7, 1, 0, 1, 0 }, new[] { 1, 2, 2, 3, 2, 5, 4, 8, 4, 6 }),
            (FieldColor.Ice, new[] { 15, 3, 0, 6, 6, 0, 1, 0, 1 }, new[] { 1, 2, 2, 3, 2, 5, 4, 6, 4, 6 }),
            (FieldColor.Ice, new[] { 15, 3, 0, 0, 12, 0, 0, 1, 1 }, new[] { 1, 2, 2, 3, 2, 5, 4, 6, 4, 6 }),
            (FieldColor.Volcano, new[] { 15, 3, 0, 6, 6, 3, 3, 3, 3 }, new[] { 1, 2, 2, 3, 2, 5, 4, 8, 4, 8 }),
            (FieldColor.Volcano, new[] { 15, 3, 0, 4, 4, 2, 0, 0, 0 }, new[] { 1, 2, 2, 3, 2, 5, 4, 8, 4, 8 }),
            (FieldColor.Colorless, new[] { 15, 3, 0, 4, 4, 1, 1, 0, 0 }, new[] { 1, 2, 2, 3, 2, 5, 3, 6, 4, 6 }),
            (FieldColor.Colorless, new[] { 15, 3, 0, 10, 2, 1, 0, 0, 1 }, new[] { 1, 2, 2, 3, 2, 5, 4, 6, 4, 6 })
        };

        private static readonly RessourceType[] StartTypes =
        {
            RessourceType.Coin, RessourceType.Worker, RessourceType.Priest, RessourceType.ManaBlack, RessourceType.ManaBlue,
            RessourceType.Fire, RessourceType.Water, RessourceType.Earth, RessourceType.Air
        };

        /// <summary>The home terrain of a faction (Ice, Volcano or Colorless for those that choose a base terrain).</summary>
        public static FieldColor HomeOf(FactionType faction)
        {
            return Table[(int)faction].Home;
        }

        /// <param name="currentRules">
        /// The rules of games after protocol version 39: the Riverwalkers' priest limit starts at 1 (before: 7 as for
        /// every faction; the faction screen's preview passes false and sets it itself).
        /// </param>
        public static void Create(Player player, FactionType faction, bool currentRules)
        {
            (FieldColor home, int[] start, int[] costs) = Table[(int)faction];
            player.Faction = faction;
            player.Homefield = home;
            player.Score = 20;
            player.CityCost = 7;
            for (int i = 0; i < StartTypes.Length; i++)
            {
                player.Ressources[(int)StartTypes[i]] = start[i];
            }
            player.Ressources[(int)RessourceType.PriestsOwned] = faction == FactionType.Riverwalkers && currentRules ? 1 : 7;
            player.BuildHouseAction = new RENRATROActionBase
            {
                Type = faction == FactionType.Riverwalkers ? ActionType.RiverwalkerPlaceHouse : ActionType.PlaceHouse,
                PaymentDict = Cost(costs[0], costs[1])
            };
            player.BuildTradeHouseAction = new UpgradeBuildingAction { ToBuilding = BuildingType.TradeHouse, PaymentDict = Cost(costs[2], costs[3]), NoNeighborCoinCost = costs[3] };
            player.BuildTempleAction = new UpgradeBuildingAction { ToBuilding = BuildingType.Temple, PaymentDict = Cost(costs[4], costs[5]) };
            player.BuildCastleAction = new UpgradeBuildingAction { ToBuilding = BuildingType.Castle, PaymentDict = Cost(costs[6], costs[7]) };
            player.BuildSanctuaryAction = new UpgradeBuildingAction { ToBuilding = BuildingType.Sanctuary, PaymentDict = Cost(costs[8], costs[9]) };
            SetIncome(player, faction);
            SetTracks(player, faction);
            if (faction == FactionType.Yetis)
            {
                player.SpecialAbilities.Add(SpecialAbility.PowerActionDiscount);
            }
            if (faction == FactionType.Engineers)
            {
                player.AdditionalActions.Add(new RENRATROActionBase { Type = ActionType.PlaceBridge, Marker = MarkerType.FactionAction, PaymentDict = Cost(2, 0) });
            }
            if (faction == FactionType.Mermaids)
            {
                var connect = new RENRATROActionBase { Type = ActionType.MermaidCityConnection, Marker = MarkerType.FactionAction };
                connect.Preconditions.Add(new MermaidCityConnectionPrecondition());
                player.AdditionalActions.Add(connect);
            }
        }

        private static void SetIncome(Player player, FactionType faction)
        {
            int[] dwellingW = { 1, 2, 3, 4, 5, 6, 7, 8, 8 };
            int[] tradeC = { 0, 2, 4, 6, 8 };
            int[] tradePw = { 0, 1, 2, 4, 6 };
            int[] templeP = { 0, 1, 2, 3 };
            int[] templePw = { 0, 0, 0, 0 };
            (RessourceType Type, int Amount) stronghold = (RessourceType.ManaBlack, 2);
            int sanctuaryP = 1;
            switch (faction)
            {
                case FactionType.Alchemists:
                case FactionType.Nomads:
                    tradeC = new[] { 0, 2, 4, 7, 11 };
                    tradePw = new[] { 0, 1, 2, 3, 4 };
                    stronghold = faction == FactionType.Alchemists ? (RessourceType.Coin, 6) : stronghold;
                    break;
                case FactionType.Darklings:
                    sanctuaryP = 2;
                    break;
                case FactionType.Engineers:
                case FactionType.Riverwalkers:
                    dwellingW = faction == FactionType.Engineers ? new[] { 0, 1, 2, 2, 3, 4, 4, 5, 6 } : new[] { 1, 2, 3, 3, 4, 5, 5, 6, 7 };
                    templeP = new[] { 0, 1, 1, 2 };
                    templePw = new[] { 0, 0, 5, 5 };
                    break;
                case FactionType.Dwarves:
                    tradeC = new[] { 0, 3, 5, 7, 10 };
                    break;
                case FactionType.Mermaids:
                case FactionType.Giants:
                case FactionType.Shapeshifters:
                    stronghold = (RessourceType.ManaBlack, 4);
                    break;
                case FactionType.Swarmlings:
                    dwellingW = new[] { 2, 3, 4, 5, 6, 7, 8, 9, 9 };
                    tradeC = new[] { 0, 2, 4, 6, 9 };
                    tradePw = new[] { 0, 2, 4, 6, 8 };
                    stronghold = (RessourceType.ManaBlack, 4);
                    sanctuaryP = 2;
                    break;
                case FactionType.ChaosMagicians:
                    stronghold = (RessourceType.Worker, 2);
                    break;
                case FactionType.Fakirs:
                    stronghold = (RessourceType.Priest, 1);
                    break;
                case FactionType.IceMaidens:
                case FactionType.Yetis:
                    dwellingW = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
                    tradePw = faction == FactionType.Yetis ? new[] { 0, 2, 4, 6, 8 } : tradePw;
                    stronghold = (RessourceType.ManaBlack, 4);
                    break;
                case FactionType.Acolytes:
                case FactionType.Dragonlords:
                    dwellingW = new[] { 0, 1, 2, 3, 3, 4, 5, 6, 6 };
                    break;
            }
            player.HouseIncomeActions = Income((RessourceType.Worker, dwellingW));
            player.TradeHouseIncomeActions = Income((RessourceType.Coin, tradeC), (RessourceType.ManaBlack, tradePw));
            player.TempleIncomeActions = Income((RessourceType.Priest, templeP), (RessourceType.ManaBlack, templePw));
            player.CastleIncomeActions = Income((stronghold.Type, new[] { 0, stronghold.Amount }));
            player.SanctuaryIncomeActions = Income((RessourceType.Priest, new[] { 0, sanctuaryP }));
        }

        private static void SetTracks(Player player, FactionType faction)
        {
            int boat = faction == FactionType.Mermaids || faction == FactionType.Riverwalkers ? 1 : 0;
            int maxBoat = faction == FactionType.Mermaids ? 5 : faction == FactionType.Riverwalkers ? 1 : faction == FactionType.Dwarves || faction == FactionType.Fakirs ? 0 : 3;
            player.CurrentBoat = player.MinBoat = boat;
            player.UpgradeBoatActions = Enumerable.Range(boat, maxBoat - boat)
                .Select(level => new RENRATROActionBase { Type = ActionType.UpgradeBoat, PaymentDict = Cost(0, 4, 1) }).ToList();

            bool noSpadeTrack = faction == FactionType.Darklings || faction == FactionType.Shapeshifters || faction == FactionType.Riverwalkers
                || faction == FactionType.Acolytes || faction == FactionType.Dragonlords;
            player.ShovelWorkerCost = 3;
            player.MinShovelWorkerCost = noSpadeTrack ? 3 : faction == FactionType.Fakirs ? 2 : 1;
            bool ice = faction == FactionType.IceMaidens || faction == FactionType.Yetis;
            player.UpgradeShovelAction = noSpadeTrack ? null : new RENRATROActionBase
            {
                Type = ActionType.UpgradeShovel,
                PaymentDict = Cost(ice ? 1 : 2, faction == FactionType.Halflings ? 1 : 5, 1)
            };
            switch (faction)
            {
                case FactionType.Giants:
                    player.TerraformAction = new TerraformToColorAction { TargetColor = FieldColor.Wasteland, ShovelCost = 2, Preconditions = { new CanAffordShovelOrHousePrecondition { Amount = 2 } } };
                    break;
                case FactionType.Acolytes:
                case FactionType.Dragonlords:
                    player.TerraformAction = new TerraformToColorAction { TargetColor = FieldColor.Volcano };
                    break;
                case FactionType.Riverwalkers:
                    // No spades: the terraform button builds a dwelling by the river (the map reads its Type).
                    player.TerraformAction = new RENRATROActionBase { Type = ActionType.RiverwalkerPlaceHouse, PaymentDict = Cost(1, 2) };
                    break;
                default:
                    player.TerraformAction = new TerraformAction { Preconditions = { new CanAffordShovelOrHousePrecondition { Amount = 1 } } };
                    break;
            }
            if (faction == FactionType.Dwarves || faction == FactionType.Fakirs)
            {
                player.TeleportCost = faction == FactionType.Dwarves ? Cost(2, 0) : Cost(0, 0, 1);
                player.TeleportRange = 1;
            }
        }

        private static Dictionary<RessourceType, int> Cost(int workers, int coins, int priests = 0)
        {
            var cost = new Dictionary<RessourceType, int>();
            foreach ((RessourceType type, int amount) in new[] { (RessourceType.Worker, workers), (RessourceType.Coin, coins), (RessourceType.Priest, priests) })
            {
                if (amount > 0)
                {
                    cost[type] = amount;
                }
            }
            return cost;
        }

        /// <summary>One income per building count (index = count): the non-zero amounts of each part at that index.</summary>
        private static List<EarnRessourceAction> Income(params (RessourceType Type, int[] Amounts)[] parts)
        {
            return Enumerable.Range(0, parts[0].Amounts.Length).Select(count => new EarnRessourceAction
            {
                RessourceDict = parts.Where(p => p.Amounts[count] > 0).ToDictionary(p => p.Type, p => p.Amounts[count])
            }).ToList();
        }
    }
}
