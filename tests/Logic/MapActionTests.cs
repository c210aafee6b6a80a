using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Controller.FactionCreators;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using garvoVo.Logic.RENRATRO.Model.Preconditions;
using Newtonsoft.Json;
using Xunit;
using B = garvoVo.Logic.RENRATRO.Model.BuildingType;
using C = garvoVo.Logic.RENRATRO.Model.Map.FieldColor;
using F = garvoVo.Logic.RENRATRO.Model.FactionType;
using G = garvoVo.Logic.RENRATRO.Controller.GameLogicController;
using R = garvoVo.Logic.RENRATRO.Model.RessourceType;

namespace Tests.Logic
{
    public class MapActionTests : LogicTest
    {
        public MapActionTests() : base(3, "ChooseTerraformField", "ChooseTerraformColor", "ChoseBuildingToUpgrade", "ChoseMiracle", "Optional", "PlaceBridge", "Teleport", "ActionEnded")
        {
        }

        // The factions on Map1 in round 1 (SCORE3: 2 VP per dwelling), seat 0 to act, no buildings.
        private void Start(params F[] factions)
        {
            game = New("Map1", factions.Length);
            Enumerable.Range(0, factions.Length).ToList().ForEach(seat => FactionCreator.Create(P(seat), factions[seat], true));
            (game.GamePhase, game.RoundIndex, game.RoundBonuses[0], game.CurrentPlayer) = (GamePhases.PlayGame, 0, 2, ids[0]);
        }

        // A field of colour at and a neighbour of colour next.
        private (int At, int Next) Pair(C at, C next) => Fields.Where(f => f.Color == at).SelectMany(f => f.NeighborIds.Select(n => (f.Id, n))).First(p => Fields[p.n].Color == next);

        // Refused: the game unchanged, the pending decision asked again.
        private void Refused(string expected, Action request)
        {
            string json = JsonConvert.SerializeObject(game);
            request();
            Assert.Equal((json, expected), (JsonConvert.SerializeObject(game), Asked));
        }

        [Theory]
        [InlineData(F.Witches, C.Forest, C.Lake, 3, 3, 0, 0)]
        [InlineData(F.Witches, C.Forest, C.Swamp, 1, 2, 0, 0)]
        [InlineData(F.Halflings, C.Fields, C.Lake, 3, 6, 0, 2)]
        [InlineData(F.Darklings, C.Swamp, C.Forest, 3, 0, 2, 4)]
        public void TerraformCostsSpadesPerDistanceAndSpadeLevel(F faction, C home, C color, int perSpade, int workers, int priests, int vp)
        {
            Start(faction, F.Nomads);
            (int at, int next) = Pair(home, color);
            Put(0, at, B.House);
            (P(0).ShovelWorkerCost, Res(0)[(int)R.Worker], Res(0)[(int)R.Priest]) = (perSpade, 9, 3);
            Do("ChooseTerraformField0", () => G.RequestTerraform(game, ids[0], mm));
            Do("ChooseTerraformColor0", () => G.RequestCompleteChooseInteger(game, next, ids[0], mm));
            Do("Optional0", () => G.RequestCompleteChooseColor(game, home, ids[0], mm));
            Do("ActionEnded0", () => G.RequestCompleteChooseBoolean(game, false, ids[0], mm));
            Assert.Equal((9 - workers, 3 - priests, 20f + vp, home), (Res(0)[(int)R.Worker], Res(0)[(int)R.Priest], P(0).Score, Fields[next].Color));
        }

        [Fact]
        public void OutOfReachOrUnaffordableIsRefusedThenADwellingIsBuilt()
        {
            Start(F.Witches, F.Nomads);
            (int at, int next) = Pair(C.Forest, C.Swamp);
            Put(0, at, B.House);
            Res(0)[(int)R.Worker] = 5;
            Do("ChooseTerraformField0", () => G.RequestTerraform(game, ids[0], mm));
            Refused("ChooseTerraformField0", () => G.RequestCompleteChooseInteger(game, Fields.First(f => f.Color == C.Swamp && !P(0).OpenFieldsInRange.Contains(f.Id)).Id, ids[0], mm));
            Do("ChooseTerraformColor0", () => G.RequestCompleteChooseInteger(game, next, ids[0], mm));
            Refused("ChooseTerraformField0", () => G.RequestCompleteChooseColor(game, C.Forest, ids[0], mm));
            Refused("ChooseTerraformField0", () => G.RequestUpgradeShip(game, ids[0], mm));
            Res(0)[(int)R.Worker] = 7;
            Do("Optional0", () => G.RequestCompleteChooseColor(game, C.Forest, ids[0], mm));
            Do("ActionEnded0", () => G.RequestCompleteChooseBoolean(game, true, ids[0], mm));
            Assert.Equal((0, 2, 22f, ids[0]), (Res(0)[(int)R.Worker], Res(0)[(int)R.HouseCounter], P(0).Score, Fields[next].Owner));
        }

        [Fact]
        public void TerraformIsOfferedOnlyWithASpadeOrAFreeHomeFieldInReach()
        {
            Start(F.Witches, F.Nomads);
            MapField at = Fields.First(f => f.Color == C.Swamp && f.BridgesIds.Count == 0 && f.NeighborIds.All(n => Fields[n].Color != C.Forest));
            Put(0, at.Id, B.House);
            (Res(0)[(int)R.Worker], Res(0)[(int)R.Priest]) = (2, 0);
            bool Offered()
            {
                garvoVo.Logic.RENRATRO.Model.Controllers.MapController.SetOpenFieldsInRange(game, P(0), false);
                return PreconditionController.CheckAllPreconditions(P(0).TerraformAction, game, P(0));
            }
            Assert.False(Offered());
            Fields[at.NeighborIds.First(n => Fields[n].Color != C.River)].Color = C.Forest;
            Assert.True(Offered());
            Fields.Where(f => f.Color == C.Forest).ToList().ForEach(f => f.Color = C.Desert);
            Res(0)[(int)R.Worker] = 3;
            Assert.True(Offered());
        }

        [Theory]
        [InlineData(false, 6)]
        [InlineData(true, 3)]
        public void TradingHouseCostsDoubleCoinsWithoutNeighboursWhoAreOfferedPower(bool neighbours, int coins)
        {
            Start(F.Witches, F.Nomads, F.Halflings);
            MapField at = Fields.First(f => f.Color != C.River && f.NeighborIds.Count(n => Fields[n].Color != C.River) >= 2);
            int[] land = at.NeighborIds.Where(n => Fields[n].Color != C.River).ToArray();
            Put(0, at.Id, B.House);
            if (neighbours)
            {
                (P(1).ManualPower, P(2).ManualPower) = (true, true);
                Put(1, land[0], B.House);
                Put(2, land[1], B.TradeHouse);
            }
            int Cost() => ((MinScorePrecondition)game.RoundDescription.ActionToComplete.Preconditions[0]).Amount;
            Do("ChoseBuildingToUpgrade0", () => G.RequestUpgradeBuilding(game, ids[0], B.TradeHouse, mm));
            Do(neighbours ? "Optional1" : "ActionEnded0", () => G.RequestCompleteChooseInteger(game, at.Id, ids[0], mm));
            Assert.Equal((15 - coins, B.TradeHouse), (Res(0)[(int)R.Coin], at.Building));
            if (neighbours)
            {
                Assert.Equal(0, Cost());
                Do("Optional2", () => G.RequestCompleteChooseBoolean(game, false, ids[1], mm));
                Assert.Equal(1, Cost());
                Do("ActionEnded0", () => G.RequestCompleteChooseBoolean(game, true, ids[2], mm));
                Assert.Equal((20f, 19f, 1, 11), (P(1).Score, P(2).Score, Res(2)[(int)R.ManaBlack], Res(2)[(int)R.ManaBlue]));
            }
        }

        [Fact]
        public void TempleGivesChaosMagiciansTwoFavourTiles()
        {
            Start(F.ChaosMagicians, F.Nomads);
            Put(0, 0, B.TradeHouse);
            Do("ChoseBuildingToUpgrade0", () => G.RequestUpgradeBuilding(game, ids[0], B.Temple, mm));
            Do("ChoseMiracle0", () => G.RequestCompleteChooseInteger(game, 0, ids[0], mm));
            Do("ChoseMiracle0", () => G.RequestCompleteChooseInteger(game, 0, ids[0], mm));
            Refused("ChoseMiracle0", () => G.RequestCompleteChooseInteger(game, 0, ids[0], mm));
            Do("ActionEnded0", () => G.RequestCompleteChooseInteger(game, 6, ids[0], mm));
            Assert.Equal((1, 0, 5, 2, 1), (Res(0)[(int)R.TempleCounter], Res(0)[(int)R.TradeHouseCounter], Res(0)[(int)R.Fire], Res(0)[(int)R.Earth],
                P(0).AdditionalIncomeActions.Single().RessourceDict[R.Worker]));
        }

        [Fact]
        public void Fav11AddsATriggerPaying2VpPerDwelling()
        {
            Start(F.Witches, F.Nomads);
            Put(0, 0, B.TradeHouse);
            Do("ChoseBuildingToUpgrade0", () => G.RequestUpgradeBuilding(game, ids[0], B.Temple, mm));
            Do("ChoseMiracle0", () => G.RequestCompleteChooseInteger(game, 0, ids[0], mm));
            Do("ActionEnded0", () => G.RequestCompleteChooseInteger(game, 10, ids[0], mm));
            var added = Calls.Single(c => c.Name == "AddActionTypeTrigger");
            Assert.Equal((ids[0], garvoVo.Logic.RENRATRO.Model.Actions.ActionType.PlaceHouse, 2),
                ((Guid)added.Args[0], (garvoVo.Logic.RENRATRO.Model.Actions.ActionType)added.Args[1], ((garvoVo.Logic.RENRATRO.Model.Actions.EarnScoreAction)added.Args[2]).Amount));
        }

        [Fact]
        public void DwarvesTunnelToAFieldTwoStepsAwayThroughInteractionTeleport()
        {
            Start(F.Dwarves, F.Nomads);
            C home = P(0).Homefield;
            // A field of the home colour and one 2 steps away, neither next to it nor across a bridge.
            (int at, int far) = Fields.Where(f => f.Color == home).SelectMany(f => f.NeighborIds.SelectMany(n => Fields[n].NeighborIds).Select(n => (f, n)))
                .Where(p => Fields[p.n].Color == home && p.n != p.f.Id && !p.f.NeighborIds.Contains(p.n) && !p.f.BridgesIds.Contains(p.n)).Select(p => (p.f.Id, p.n)).First();
            Put(0, at, B.House);
            Res(0)[(int)R.Worker] = 9;
            Do("ChooseTerraformField0", () => G.RequestTerraform(game, ids[0], mm));
            Assert.Contains(far, P(0).FieldsInTeleportRange);
            Do("Teleport0", () => G.RequestCompleteChooseInteger(game, far, ids[0], mm));
            Do("ChooseTerraformColor0", () => G.RequestCompleteChooseInteger(game, far, ids[0], mm));
            Do("ActionEnded0", () => G.RequestCompleteChooseColor(game, home, ids[0], mm));
            // 2 workers to tunnel and the dwelling's 1 worker; 4 VP for tunnelling, 2 of the round's tile.
            Assert.Equal((ids[0], 9 - 2 - 1, 26f), (Fields[far].Owner, Res(0)[(int)R.Worker], P(0).Score));
        }

        [Fact]
        public void ShippingSpadesAndABridge()
        {
            Start(F.Witches, F.Nomads);
            MapField at = Fields.First(f => f.BridgesIds.Count > 0);
            Put(0, at.Id, B.House);
            (Res(0)[(int)R.Coin], Res(0)[(int)R.Priest], Res(0)[(int)R.ManaRed]) = (20, 2, 3);
            Do("ActionEnded0", () => G.RequestUpgradeShip(game, ids[0], mm));
            game.RoundDescription.WaitingForEndTurn = false;
            Do("ActionEnded0", () => G.RequestUpgradeShovel(game, ids[0], mm));
            Assert.Equal((1, 2, 28f), (P(0).CurrentBoat, P(0).ShovelWorkerCost, P(0).Score));
            game.RoundDescription.WaitingForEndTurn = false;
            Do("PlaceBridge0", () => G.RequestPowerAction(game, ids[0], 0, mm));
            Do("ActionEnded0", () => G.RequestCompleteChooseInteger2(game, at.Id, at.BridgesIds[0], ids[0], mm));
            Assert.Equal((false, 1), (Fields[at.BridgesIds[0]].Locked[at.Id], Res(0)[(int)R.BuiltBridges]));
        }
    }
}
