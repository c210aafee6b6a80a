using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using Newtonsoft.Json;
using Xunit;
using C = garvoVo.Logic.RENRATRO.Model.Map.FieldColor;
using F = garvoVo.Logic.RENRATRO.Model.FactionType;
using G = garvoVo.Logic.RENRATRO.Controller.GameLogicController;
using R = garvoVo.Logic.RENRATRO.Model.RessourceType;

namespace Tests.Logic
{
    public class SetupTests : LogicTest
    {
        public SetupTests() : base(3, n => n.StartsWith("Choose") || n.EndsWith("Freely") || n == "ExchangeScroll" || n == "PlayerTurn" || n == "ActionEnded")
        {
        }

        private Action Fac(int seat, F faction) => () => G.RequestCompleteChooseFaction(game, faction, ids[seat], mm);
        private Action Col(int seat, C color) => () => G.RequestCompleteChooseColor(game, color, ids[seat], mm);
        private Action Int(int seat, int value) => () => G.RequestCompleteChooseInteger(game, value, ids[seat], mm);

        private int FreeField(int seat, bool? river)
        {
            C home = game.Players[ids[seat]].Homefield;
            home = home == C.Ice ? game.ColorToIce : home == C.Volcano ? game.ColorToVolcano : home == C.Colorless ? game.ColorToColorless : home;
            return game.Map.FieldsAsList.First(f => f.Color == home && f.Owner == Guid.Empty
                && (river == null || river == f.NeighborIds.Any(n => game.Map.FieldsAsList[n].Color == C.River))).Id;
        }

        // Answers each expected decision: a dwelling (Riverwalkers' by a river), the first free scroll, the end of turn.
        private void Play(params string[] expected)
        {
            foreach (string step in expected)
            {
                Assert.Equal(step, Asked);
                int seat = step[step.Length - 1] - '0';
                if (step.StartsWith("ActionEnded"))
                {
                    G.RequestEndTurn(game, ids[seat], mm);
                }
                else
                {
                    Int(seat, step.StartsWith("Exchange") ? game.RoundScrolls.FindIndex(s => s.CurrentOwner == Guid.Empty)
                        : FreeField(seat, game.Players[ids[seat]].Faction == F.Riverwalkers ? true : null))();
                }
            }
        }

        [Fact]
        public void TwoPlayersOnMap1()
        {
            game = New("Map1", 2, false, true);
            Do("ChooseFaction0", () => new G().StartGame(game, mm));
            Refused(Fac(1, F.Witches));
            Do("ChooseFaction1", Fac(0, F.Witches));
            Refused(Fac(1, F.Auren));
            Refused(Fac(1, F.IceMaidens));
            Do("PlaceHouseFreely0", Fac(1, F.Nomads));
            Assert.Equal((19f, 15, 5), (game.Players[ids[0]].Score, Res(0)[(int)R.Coin], Res(0)[(int)R.ManaBlack]));
            Refused(Int(0, FreeField(1, null)));
            Play("PlaceHouseFreely0", "ActionEnded0", "PlaceHouseFreely1", "PlaceHouseFreely1", "ActionEnded1", "PlaceHouseFreely0",
                "ActionEnded0", "PlaceHouseFreely1", "ExchangeScroll1", "ActionEnded1", "ExchangeScroll0");
            Assert.Equal("PlayerTurn0", Asked);
            var scroll = game.RoundScrolls[game.Players[ids[1]].CurrentRoundScrollIndex].IncomeActions[0].RessourceDict;
            Assert.Equal(2 + 4 + scroll.GetValueOrDefault(R.Worker), Res(1)[(int)R.Worker]);
            Assert.Equal((0, 3, 3), (game.RoundIndex, Res(1)[(int)R.HouseCounter], game.RoundScrolls.Sum(s => s.BonusCoins)));
        }

        [Fact]
        public void ThreePlayersFireAndIce()
        {
            game = New("FireIce1", 3, true, true);
            Do("ChooseFaction0", () => new G().StartGame(game, mm));
            Do("ChooseNewHomeColor0", Fac(0, F.IceMaidens));
            Col(0, C.Lake)();
            Refused(Int(0, 12));
            // The Ice Maidens' favour tile at selection: FAV2, Water 1 + 3 and its power.
            Do("ChooseFaction1", Int(0, 1));
            Assert.Equal((1, 4, 5), (game.Players[ids[0]].ClaimedMiracles.Single(), Res(0)[(int)R.Water], Res(0)[(int)R.ManaBlack]));
            Refused(Fac(1, F.Mermaids));
            Do("ChooseFaction2", Fac(1, F.Dragonlords));
            Refused(Fac(2, F.Yetis));
            Do("ChooseNewPlacementSpecialAbility2", Fac(2, F.Riverwalkers));
            Refused(Col(2, C.Lake));
            Do("ChooseVulcanColor1", Col(2, C.Fields));
            Do("PlaceHouseFreely0", Col(1, C.Mountain));
            Play("PlaceHouseFreely0", "ActionEnded0", "PlaceHouseFreely1", "ActionEnded1");
            Refused(Int(2, FreeField(2, false)));
            Play("PlaceHouseFreely2", "PlaceHouseFreely2", "ActionEnded2", "PlaceHouseFreely1", "ActionEnded1", "PlaceHouseFreely0",
                "ActionEnded0", "ExchangeScroll2", "ActionEnded2", "ExchangeScroll1", "ActionEnded1", "ExchangeScroll0");
            Assert.Equal("PlayerTurn0", Asked);
            Assert.Equal(new[] { C.Ice, C.Volcano, C.Fields }, ids.Select(id => game.Map.FieldsAsList[game.Players[id].OwnedFields[0]].Color));
            Assert.Equal(4, Calls.Count(c => c.Name == "TerraformField"));
            Assert.Equal(3, Calls.SkipWhile(c => c.Name != "NewRound").Count(c => c.Name == "RessourceEarned"));
        }

        [Fact]
        public void SameSeedSameGame()
        {
            string Json(int seed) => JsonConvert.SerializeObject(New("FireIce2", 3, true, true, seed));
            Assert.Equal(Json(9), Json(9));
            Assert.NotEqual(Json(9), Json(10));
            game = New("Map1", 2, false, true, 9);
            Assert.Equal((6, 5), (game.RoundBonuses.Distinct().Count(), game.RoundScrolls.Count));
            Assert.DoesNotContain(0, game.RoundBonuses.Skip(4));
        }
    }
}
