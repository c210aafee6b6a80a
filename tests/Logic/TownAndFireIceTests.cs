using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Controller.FactionCreators;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using Newtonsoft.Json;
using Xunit;
using B = garvoVo.Logic.RENRATRO.Model.BuildingType;
using C = garvoVo.Logic.RENRATRO.Model.Map.FieldColor;
using F = garvoVo.Logic.RENRATRO.Model.FactionType;
using G = garvoVo.Logic.RENRATRO.Controller.GameLogicController;
using R = garvoVo.Logic.RENRATRO.Model.RessourceType;

namespace Tests.Logic
{
    public class TownAndFireIceTests : LogicTest
    {
        public TownAndFireIceTests() : base(2, n => Regex.IsMatch(n, "^(Cho|Opt|ActionE|PlayerT|PayC|Spe|Riv)"))
        {
        }

        private const int I = (int)R.ManaBlack, II = (int)R.ManaBlue, III = (int)R.ManaRed, Coin = (int)R.Coin;


        // Seat 0 against the Nomads on Map1, round 1 (SCORE3), seat 0 to act, 20 W, 40 C; a Forest field by a Lake field.
        private (int At, int Lake) Start(F faction)
        {
            game = New("Map1", 2);
            FactionCreator.Create(P(0), faction, true);
            FactionCreator.Create(game.Players[ids[1]], F.Nomads, true);
            (game.GamePhase, game.RoundIndex, game.RoundBonuses[0], game.CurrentPlayer, Res(0)[(int)R.Worker], Res(0)[Coin]) = (GamePhases.PlayGame, 0, 2, ids[0], 20, 40);
            return Fields.Where(f => f.Color == C.Forest).SelectMany(f => f.NeighborIds.Select(n => (f.Id, n))).First(p => Fields[p.n].Color == C.Lake);
        }

        private bool Land(int id) => Fields[id].Color != C.River;
        private Action Int(int value) => () => G.RequestCompleteChooseInteger(game, value, ids[0], mm);
        private Action Yes(bool yes, int seat = 0) => () => G.RequestCompleteChooseBoolean(game, yes, ids[seat], mm);
        private Action Col(C color) => () => G.RequestCompleteChooseColor(game, color, ids[0], mm);
        private Action Cult(R cult) => () => G.RequestCompleteChooseRessource(game, cult, ids[0], mm);
        private Action Act(int power) => () => G.RequestPowerAction(game, ids[0], power, mm);
        private Action Up(B to) => () => G.RequestUpgradeBuilding(game, ids[0], to, mm);
        private Action Dig => () => G.RequestTerraform(game, ids[0], mm);

        // Each request and the decision asked then; "+": a new turn of seat 0 first; "=": refused, the game unchanged.
        private void Do(params (string Asked, Action Request)[] steps)
        {
            foreach ((string asked, Action request) in steps)
            {
                game.RoundDescription.WaitingForEndTurn &= asked[0] != '+';
                string json = JsonConvert.SerializeObject(game);
                request();
                Assert.Equal(asked.TrimStart('+', '='), Asked);
                Assert.True(!asked.TrimStart('+').StartsWith("=") || json == JsonConvert.SerializeObject(game));
            }
        }

        [Theory]
        [InlineData(B.TradeHouse)]
        [InlineData(B.Sanctuary)]
        public void TownAtSevenPowerAndFourBuildingsSanctuaryCountingTwo(B upgrade)
        {
            Start(F.Witches);
            game.RoundBonuses[0] = 1;
            game.Players[ids[1]].ClaimedCityBonuses.Add(5);
            MapField at = Fields.First(f => Land(f.Id) && f.NeighborIds.Count(Land) >= 3);
            int[] group = at.NeighborIds.Where(Land).Take(3).Prepend(at.Id).ToArray();
            B[] built = upgrade == B.TradeHouse ? new[] { B.TradeHouse, B.House, B.House, B.House } : new[] { B.TradeHouse, B.Temple, B.Temple };
            Enumerable.Range(0, built.Length).ToList().ForEach(i => Put(0, group[i], built[i]));
            Do(("ChoseBuildingToUpgrade0", Up(upgrade)));
            // Power 6: no town; then 7. Or TP, TE, SA.
            Do(upgrade == B.TradeHouse ? new[] { ("ActionEnded0", Int(group[3])), ("+ChoseBuildingToUpgrade0", Up(upgrade)), ("ChoseCityBonus0", Int(group[2])) }
                : new[] { ("ChoseMiracle0", Int(group[2])), ("ChoseCityBonus0", Int(0)) });
            (float score, int coins) = (P(0).Score, Res(0)[Coin]);
            Do(("=ChoseCityBonus0", Int(5)), ("ActionEnded0", Int(0)));
            // TW1 5 VP, 6 C, a key; Witches 5 VP; SCORE2 5 VP.
            Assert.Equal((score + 15, coins + 6, 1, 0), (P(0).Score, Res(0)[Coin], Res(0)[(int)R.PriestKey], P(0).ClaimedCityBonuses.Single()));
            Assert.Equal(group.Take(built.Length).OrderBy(id => id), Fields.Where(f => f.CityIndex == 0).Select(f => f.Id));
        }

        [Fact]
        public void YetisIceAndCheaperPowerActionsTakenAgainWithStronghold()
        {
            (int at, int lake) = Start(F.Yetis);
            (game.ColorToIce, Res(0)[I], Res(0)[II], Res(0)[III]) = (C.Lake, 0, 0, 3);
            Put(0, at, B.TradeHouse);
            Do(("ChooseTerraformField0", Dig), ("ChooseTerraformColor0", Int(lake)), ("Optional0", Col(C.Ice)), ("ActionEnded0", Yes(false)), ("+ActionEnded0", Act(2)));
            Assert.Equal((C.Ice, 19, 0, 3), (Fields[lake].Color, Res(0)[(int)R.Worker], Res(0)[III], Res(0)[I]));
            Res(0)[III] = 3;
            Do(("+=PlayerTurn0", Act(2)), ("ChoseBuildingToUpgrade0", Up(B.Castle)), ("ActionEnded0", Int(at)), ("+ActionEnded0", Act(2)));
        }

        [Fact]
        public void DragonlordsVolcanoForTokensAndATokenPerSpade()
        {
            (int at, int lake) = Start(F.Dragonlords);
            (game.ReservedColors, Res(0)[I], Res(0)[II], Res(0)[III]) = (new List<C> { C.Lake }, 1, 4, 4);
            Put(0, at, B.House);
            Do(("ChooseTerraformField0", Dig), ("Optional0", Int(lake)), ("ActionEnded0", Yes(true)));
            Assert.Equal((C.Volcano, ids[0], 0, 3, 4), (Fields[lake].Color, Fields[lake].Owner, Res(0)[I], Res(0)[II], Res(0)[III]));
            Do(("+ActionEnded0", Act(4)));
            Assert.Equal((5, 0), (Res(0)[I], Res(0)[III]));
        }

        [Fact]
        public void AcolytesVolcanoForCultStepsAndAStepMorePerPriestWithStronghold()
        {
            (int at, int lake) = Start(F.Acolytes);
            (Res(0)[(int)R.Fire], Res(0)[(int)R.Priest]) = (2, 1);
            Put(0, at, B.TradeHouse);
            Do(("ChooseTerraformField0", Dig), ("PayChosenCult0", Int(lake)), ("=PayChosenCult0", Cult(R.Fire)), ("Optional0", Cult(R.Water)), ("ActionEnded0", Yes(false)),
                ("+ChoseBuildingToUpgrade0", Up(B.Castle)), ("ActionEnded0", Int(at)), ("+SpendPriestForCult0", () => G.RequestSpendPriest(game, ids[0], mm)), ("ActionEnded0", Cult(R.Earth)));
            Assert.Equal((C.Volcano, 0, 5), (Fields[lake].Color, Res(0)[(int)R.Water], Res(0)[(int)R.Earth]));
        }

        [Fact]
        public void ShapeshiftersTokenForPowerTakenAndShapeshift()
        {
            (int at, int lake) = Start(F.Shapeshifters);
            (game.ColorToColorless, game.Players[ids[1]].ManualPower, game.ReservedColors, Res(0)[I], Res(0)[II], Res(0)[III]) = (C.Forest, true, new List<C> { C.Forest, C.Desert }, 0, 0, 5);
            Put(0, at, B.TradeHouse);
            Put(1, lake, B.House);
            Do(("ChoseBuildingToUpgrade0", Up(B.Castle)), ("Optional1", Int(at)), ("Optional0", Yes(true, 1)), ("ActionEnded0", Yes(true)));
            Assert.Equal((19f, 6), (P(0).Score, Res(0)[III]));
            Do(("+Optional0", () => G.RequestSpecialAction(game, ids[0], P(0).AdditionalActions.Count - 1, mm)), ("ChooseNewHomeColor0", Yes(true)),
                ("=ChooseNewHomeColor0", Col(C.Desert)), ("ActionEnded0", Col(C.Swamp)));
            Assert.Equal((C.Swamp, C.Swamp, 1, false), (Fields[at].Color, game.ColorToColorless, Res(0)[III], game.ReservedColors.Contains(C.Forest)));
        }

        [Fact]
        public void RiverwalkersBuildOverRiverOnlyAndUnlockInsteadOfPriest()
        {
            Start(F.Riverwalkers);
            (game.ColorToColorless, Res(0)[III], P(0).SpecialAbilities, game.ReservedColors) = (C.Forest, 3, new List<SpecialAbility> { SpecialAbility.CanExtractGreen }, new List<C> { C.Desert });
            // A dwelling by a river; a land neighbour by none of its river cells; a field across the river.
            bool Beside(MapField f, int n) => Land(n) && !Fields[n].NeighborIds.Any(r => !Land(r) && f.NeighborIds.Contains(r));
            MapField at = Fields.First(f => Land(f.Id) && f.NeighborIds.Any(n => !Land(n)) && f.NeighborIds.Any(n => Beside(f, n)));
            int beside = at.NeighborIds.First(n => Beside(at, n));
            int across = Fields[at.NeighborIds.First(n => !Land(n))].NeighborIds.First(n => Land(n) && n != at.Id && !at.NeighborIds.Contains(n));
            (Fields[beside].Color, Fields[across].Color) = (C.Forest, C.Forest);
            Put(0, at.Id, B.House);
            Do(("RiverwalkerPlaceHouse0", Dig), ("=RiverwalkerPlaceHouse0", Int(beside)), ("ActionEnded0", Int(across)), ("+PlayerTurn0", Act(4)), ("Optional0", Act(1)),
                ("ChooseNewPlacementSpecialAbility0", Yes(true)), ("=ChooseNewPlacementSpecialAbility0", Col(C.Forest)), ("ActionEnded0", Col(C.Desert)));
            Assert.Equal((ids[0], 36, 0, 2, true), (Fields[across].Owner, Res(0)[Coin], Res(0)[(int)R.Priest], Res(0)[(int)R.PriestsOwned], P(0).SpecialAbilities.Contains(SpecialAbility.CanExtractYellow)));
        }
    }
}
