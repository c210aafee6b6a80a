using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using Xunit;
using F = garvoVo.Logic.RENRATRO.Model.FactionType;
using G = garvoVo.Logic.RENRATRO.Controller.GameLogicController;
using R = garvoVo.Logic.RENRATRO.Model.RessourceType;

namespace Tests.Logic
{
    public class ActionTests : LogicTest
    {
        public ActionTests() : base(2, "PlayerTurn", "ActionEnded", "PlacePriestForCult", "SpendPriestForCult", "EarnChosenCult", "PlaceBridge")
        {
        }

        private const int Priest = (int)R.Priest, I = (int)R.ManaBlack, II = (int)R.ManaBlue, III = (int)R.ManaRed;
        // The resources of seat 0 and 1.
        private int[] a, b;

        // Two factions on Map1, set up through the requests into round 1: seat 0's turn.
        private void Start(F first, F second = F.Nomads)
        {
            game = New("Map1", 2);
            G.RequestCompleteChooseFaction(game, first, ids[0], mm);
            G.RequestCompleteChooseFaction(game, second, ids[1], mm);
            while (game.GamePhase != GamePhases.PlayGame)
            {
                var p = game.Players[game.CurrentPlayer];
                if (game.RoundDescription.WaitingForEndTurn)
                {
                    G.RequestEndTurn(game, p.Id, mm);
                }
                else
                {
                    G.RequestCompleteChooseInteger(game, game.GamePhase == GamePhases.ExchangeScroll ? game.RoundScrolls.FindIndex(s => s.CurrentOwner == Guid.Empty)
                        : game.Map.FieldsAsList.First(f => f.Color == p.Homefield && f.Owner == Guid.Empty).Id, p.Id, mm);
                }
            }
            Assert.Equal("PlayerTurn0", Asked);
            (a, b) = (game.Players[ids[0]].Ressources, game.Players[ids[1]].Ressources);
        }

        [Fact]
        public void PriestOnASlotOrSpentAndTheNextTurn()
        {
            Start(F.Witches);
            (a[Priest], b[Priest]) = (2, 1);
            int black = a[I];
            Do("PlacePriestForCult0", () => G.RequestPlacePriest(game, ids[0], mm));
            Do("ActionEnded0", () => G.RequestCompleteChooseRessource(game, R.Water, ids[0], mm));
            Assert.Equal((3, 1, 6, black - 1, ids[0]), (a[(int)R.Water], a[Priest], a[(int)R.PriestsOwned], a[I], game.WaterPriestSlots[0].Owner));
            Refused(() => G.RequestSpendPriest(game, ids[0], mm));
            Do("PlayerTurn1", () => G.RequestEndTurn(game, ids[0], mm));
            Refused(() => G.RequestPlacePriest(game, ids[0], mm));
            G.RequestPlacePriest(game, ids[1], mm);
            Do("ActionEnded1", () => G.RequestCompleteChooseRessource(game, R.Water, ids[1], mm));
            Assert.Equal((2, ids[1]), (b[(int)R.Water], game.WaterPriestSlots[1].Owner));
            Do("PlayerTurn0", () => G.RequestEndTurn(game, ids[1], mm));
            Do("SpendPriestForCult0", () => G.RequestSpendPriest(game, ids[0], mm));
            Do("ActionEnded0", () => G.RequestCompleteChooseRessource(game, R.Water, ids[0], mm));
            Assert.Equal((4, 0, 6), (a[(int)R.Water], a[Priest], a[(int)R.PriestsOwned]));
        }

        [Fact]
        public void CultPowerThresholdsAndTheKeyAtTen()
        {
            Start(F.Witches);
            (a[(int)R.Fire], a[I], a[II], a[III]) = (0, 12, 0, 0);
            G.AdvanceCult(game, game.Players[ids[0]], R.Fire, 12, mm);
            Assert.Equal((9, 7, 5), (a[(int)R.Fire], a[I], a[II]));
            a[(int)R.PriestKey] = b[(int)R.PriestKey] = 1;
            G.AdvanceCult(game, game.Players[ids[0]], R.Fire, 1, mm);
            Assert.Equal((10, 0, 4, 8), (a[(int)R.Fire], a[(int)R.PriestKey], a[I], a[II]));
            game.Players[ids[1]].RejectWater10 = true;
            G.AdvanceCult(game, game.Players[ids[1]], R.Fire, 10, mm);
            G.AdvanceCult(game, game.Players[ids[1]], R.Water, 10, mm);
            Assert.Equal((9, 9, 1), (b[(int)R.Fire], b[(int)R.Water], b[(int)R.PriestKey]));
        }

        [Fact]
        public void PowerActionsBlockedForTheRoundBurningAndRefusal()
        {
            Start(F.Witches);
            (a[I], a[III]) = (0, 4);
            int coins = a[(int)R.Coin];
            Do("ActionEnded0", () => G.RequestPowerAction(game, ids[0], 3, mm));
            Assert.Equal((coins + 7, 0, 4, true), (a[(int)R.Coin], a[III], a[I], game.PowerActions[3].Exhausted));
            Do("PlayerTurn1", () => G.RequestEndTurn(game, ids[0], mm));
            (b[II], b[III]) = (3, 1);
            Refused(() => G.RequestPowerAction(game, ids[1], 3, mm));
            Refused(() => G.RequestBlockPowerAction(game, ids[1], 3, mm));
            Refused(() => G.RequestPowerAction(game, ids[1], 1, mm));
            b[II] = 4;
            int priests = b[Priest], black = b[I];
            Do("ActionEnded1", () => G.RequestPowerAction(game, ids[1], 1, mm));
            Assert.Equal((priests + 1, black + 3, 0, 0), (b[Priest], b[I], b[II], b[III]));
            Assert.Equal(new Dictionary<R, int> { { R.ManaRed, 1 }, { R.ManaBurn, 4 } }, Calls.Last(c => c.Name == "PayedRessources").Args[1]);
            Do("PlayerTurn0", () => G.RequestEndTurn(game, ids[1], mm));
            (a[III], a[(int)R.Worker]) = (4, 0);
            Do("ActionEnded0", () => G.RequestBlockPowerAction(game, ids[0], 2, mm));
            Assert.Equal((0, 0, true), (a[III], a[(int)R.Worker], game.PowerActions[2].Exhausted));
        }

        [Fact]
        public void ExchangesAroundTheAction()
        {
            Start(F.Witches);
            (a[III], a[Priest]) = (5, 0);
            Do("PlayerTurn0", () => G.RequestExchangeAction(game, ids[0], 1, mm));
            Assert.Equal((1, 0, false), (a[Priest], a[III], game.RoundDescription.WaitingForEndTurn));
            Refused(() => G.RequestExchangeAction(game, ids[0], 3, mm));
            Refused(() => G.RequestExchangeAction(game, ids[0], 6, mm));
            Start(F.Alchemists);
            (float score, int coins) = (game.Players[ids[0]].Score, a[(int)R.Coin]);
            foreach (int exchange in new[] { 6, 7, 7 })
            {
                G.RequestExchangeAction(game, ids[0], exchange, mm);
            }
            Assert.Equal((score - 1, coins), (game.Players[ids[0]].Score, a[(int)R.Coin]));
        }

        [Fact]
        public void BonusScrollCultStepAndDoubleAction()
        {
            Start(F.ChaosMagicians);
            game.Players[ids[0]].AdditionalActions.Add(new EarnChosenCultAction { Amount = 1, Marker = MarkerType.ScrollAction });
            game.Players[ids[0]].AdditionalActions.Add(new RENRATROActionBase { Marker = MarkerType.FactionAction });
            Do("PlayerTurn0", () => G.RequestSpecialAction(game, ids[0], 1, mm));
            Assert.Contains(Calls, c => c.Name == "DoubleAction");
            Do("EarnChosenCult0", () => G.RequestSpecialAction(game, ids[0], 0, mm));
            Refused(() => G.RequestCompleteChooseRessource(game, R.Priest, ids[0], mm));
            Do("PlayerTurn0", () => G.RequestCompleteChooseRessource(game, R.Air, ids[0], mm));
            Assert.Equal(1, a[(int)R.Air]);
            Refused(() => G.RequestSpecialAction(game, ids[0], 0, mm));
            a[III] = 4;
            Do("ActionEnded0", () => G.RequestPowerAction(game, ids[0], 2, mm));
        }

        [Fact]
        public void EngineersBridgeForTwoWorkersAsOftenAsBridgesAreLeft()
        {
            Start(F.Engineers);
            int bridge = game.Players[ids[0]].AdditionalActions.FindIndex(x => x.Type == ActionType.PlaceBridge);
            (a[(int)R.Worker], a[Priest], a[III], a[(int)R.BuiltBridges]) = (2, 0, 0, 3);
            Refused(() => G.RequestSpecialAction(game, ids[0], bridge, mm));
            a[(int)R.BuiltBridges] = 2;
            Do("PlaceBridge0", () => G.RequestSpecialAction(game, ids[0], bridge, mm));
            Assert.Equal((0, false), (a[(int)R.Worker], game.Players[ids[0]].AdditionalActions[bridge].Exhausted));
        }
    }
}
