using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;
using Xunit;
using F = garvoVo.Logic.RENRATRO.Model.FactionType;
using G = garvoVo.Logic.RENRATRO.Controller.GameLogicController;
using R = garvoVo.Logic.RENRATRO.Model.RessourceType;

namespace Tests.Logic
{
    public class RoundTests : LogicTest
    {
        public RoundTests() : base(2, "ChooseFaction", "PlaceHouseFreely", "ExchangeScroll", "PlayerTurn", "ActionEnded", "SpendPriestForCult", "ChooseTerraformField", "ChooseTerraformColor")
        {
        }

        private int FreeScroll => game.RoundScrolls.FindIndex(s => s.CurrentOwner == Guid.Empty);

        // Witches and Nomads on Map1 from creation, answered by Answer until round 1 (or, wholeGame, the victory).
        private void Start(bool wholeGame = false)
        {
            game = New("Map1", 2, seed: 3);
            new G().StartGame(game, mm);
            while (wholeGame ? !Calls.Any(c => c.Name == "Victory") : Last.Name != "PlayerTurn")
            {
                Answer((Guid)Last.Args[0]);
            }
        }

        // A scripted player: the first free home field and scroll; a turn: a priest spent on Fire, else ACT2, else pass.
        private void Answer(Guid id)
        {
            var p = game.Players[id];
            switch (Last.Name)
            {
                case "ChooseFaction":
                    G.RequestCompleteChooseFaction(game, id == ids[0] ? F.Witches : F.Nomads, id, mm);
                    break;
                case "PlaceHouseFreely":
                case "ExchangeScroll":
                    G.RequestCompleteChooseInteger(game, Last.Name == "ExchangeScroll" ? FreeScroll : Fields.First(f => f.Color == p.Homefield && f.Owner == Guid.Empty).Id, id, mm);
                    break;
                case "ActionEnded":
                    G.RequestEndTurn(game, id, mm);
                    break;
                case "SpendPriestForCult":
                    G.RequestCompleteChooseRessource(game, R.Fire, id, mm);
                    break;
                case "PlayerTurn" when p.Ressources[(int)R.Priest] > 0:
                    G.RequestSpendPriest(game, id, mm);
                    break;
                default:
                    G.RequestPowerAction(game, id, 1, mm);
                    if (Last.Name == "PlayerTurn")
                    {
                        G.RequestPass(game, id, mm);
                    }
                    break;
            }
        }

        // The current player passes, then the next: each takes the first free scroll (rounds 1-5) and ends the turn.
        private void Pass(int players = 2)
        {
            for (int i = 0; i < players; i++)
            {
                Guid id = game.CurrentPlayer;
                G.RequestPass(game, id, mm);
                if (Last.Name == "ExchangeScroll")
                {
                    Answer(id);
                }
                G.RequestEndTurn(game, id, mm);
            }
        }

        [Fact]
        public void PassScoresSwapsTheScrollAndTheFirstToPassStartsNext()
        {
            Start();
            game.RoundScrolls[P(0).CurrentRoundScrollIndex].Type = 6;
            (Res(0)[(int)R.TradeHouseCounter], Res(0)[(int)R.ManaRed]) = (2, 3);
            P(0).ClaimedMiracles.Add(11);
            Do("ActionEnded0", () => G.RequestPowerAction(game, ids[0], 1, mm));
            Do("PlayerTurn1", () => G.RequestEndTurn(game, ids[0], mm));
            Do("ExchangeScroll1", () => G.RequestPass(game, ids[1], mm));
            int old = P(1).CurrentRoundScrollIndex, free = FreeScroll, coins = Res(1)[(int)R.Coin] + game.RoundScrolls[free].BonusCoins;
            Do("ExchangeScroll1", () => G.RequestCompleteChooseInteger(game, old, ids[1], mm));
            Do("ActionEnded1", () => G.RequestCompleteChooseInteger(game, free, ids[1], mm));
            Assert.Equal((free, Guid.Empty, coins), (P(1).CurrentRoundScrollIndex, game.RoundScrolls[old].CurrentOwner, Res(1)[(int)R.Coin]));
            Do("PlayerTurn0", () => G.RequestEndTurn(game, ids[1], mm));
            float score = P(0).Score;
            Pass(1);
            // BON7 2 VP per TP, FAV12 3 VP for 2 TP; seat 1 passed first and starts round 2.
            Assert.Equal((score + 4 + 3, 1, ids[1], ids[0]), (P(0).Score, game.RoundIndex, game.PlayerOrder[0], game.PlayerOrder[1]));
            Assert.Equal(("PlayerTurn1", ids[1], 2), (Asked, (Guid)Calls.Single(c => c.Name == "EarnStartPlayerToken").Args[0], Calls.Count(c => c.Name == "ScrollReturned")));
        }

        [Fact]
        public void RoundEndCultRewardsThenSpadesInTurnOrder()
        {
            Start();
            (game.RoundBonuses[0], game.RoundBonuses[1]) = (4, 5);
            (Res(0)[(int)R.Fire], Res(1)[(int)R.Fire], Res(0)[(int)R.Water], Res(1)[(int)R.Water]) = (9, 3, 4, 7);
            Pass();
            var reward = Calls.Single(c => c.Name == "RessourceEarned" && (IncomeSource)c.Args[2] == IncomeSource.PowerAction1);
            Assert.Equal((ids[0], 8), ((Guid)reward.Args[0], ((Dictionary<R, int>)reward.Args[1])[R.ManaBlack]));
            Assert.Equal(("PlayerTurn0", 1), (Asked, game.RoundIndex));
            Pass();
            foreach (int seat in new[] { 0, 1 })
            {
                Assert.Equal(("ChooseTerraformField" + seat, true), (Asked, (bool)Last.Args[1]));
                MapField field = Fields[P(seat).OpenFieldsInRange[0]];
                var color = (FieldColor)(((int)field.Color + 1) % 7);
                Do("ChooseTerraformColor" + seat, () => G.RequestCompleteChooseInteger(game, field.Id, ids[seat], mm));
                Do("ActionEnded" + seat, () => G.RequestCompleteChooseColor(game, color, ids[seat], mm));
                Assert.Equal(color, field.Color);
                G.RequestEndTurn(game, ids[seat], mm);
            }
            Assert.Equal(("PlayerTurn0", 2), (Asked, game.RoundIndex));
        }

        [Fact]
        public void FinalScoringSharesTiedPlacesAndConvertsResources()
        {
            Start();
            Fields.ForEach(f => (f.Owner, f.Building) = (Guid.Empty, BuildingType.NotAsigned));
            foreach ((int seat, MapField start) in new[] { (0, Fields.First(IsLand)), (1, Fields.Last(IsLand)) })
            {
                foreach (int id in start.NeighborIds.Where(n => Fields[n].Color != FieldColor.River).Take(2).Append(start.Id))
                {
                    (Fields[id].Owner, Fields[id].Building) = (ids[seat], BuildingType.House);
                }
                (P(seat).Score, P(seat).CurrentRoundScrollIndex) = (20, -1);
                Array.Clear(Res(seat), 0, Res(seat).Length);
            }
            (game.RoundIndex, game.FireIceScoring) = (5, 3);
            int[] a = Res(0);
            (a[(int)R.Fire], a[(int)R.Water], a[(int)R.Air], Res(1)[(int)R.Fire]) = (5, 3, 2, 5);
            (a[(int)R.Coin], a[(int)R.Worker], a[(int)R.Priest], a[(int)R.ManaBlue], a[(int)R.ManaRed], Res(1)[(int)R.Coin]) = (5, 1, 1, 5, 1, 2);
            Pass();
            // Area and clusters tied (18+12)/2 each, Fire tied (8+4)/2; seat 0: Water 8, Air 8, 10 coins 3 VP.
            Assert.Equal((20f + 15 + 15 + 6 + 8 + 8 + 3, 20f + 15 + 15 + 6), (P(0).Score, P(1).Score));
            Assert.Equal((1, 1, 0), (a[(int)R.Coin], a[(int)R.ManaBlue], a[(int)R.ManaRed]));
            Assert.Equal(ids, (List<Guid>)Calls.Single(c => c.Name == "Victory").Args[0]);
            Assert.Equal((GamePhases.GameFinished, true, ids[0], false), (game.GamePhase, game.MetaGameInfos.GameEnded, game.MetaGameInfos.WinnerId, Calls.Any(c => c.Name == "Draw")));
        }

        [Fact]
        public void WholeGameBetweenTwoScriptedPlayers()
        {
            Start(true);
            var order = (List<Guid>)Calls.Single(c => c.Name == "Victory").Args[0];
            Assert.Equal(ids.OrderByDescending(id => game.Players[id].Score), order);
            Assert.Equal((6, 5, GamePhases.GameFinished, 10), (Calls.Count(c => c.Name == "NewRound"), game.RoundIndex, game.GamePhase, Calls.Count(c => c.Name == "ScrollReturned")));
            // ACT2 and the priest spent on Fire while the power lasts (rounds 1-3).
            Assert.Equal(3, Calls.Count(c => c.Name == "SpendPriestForCult"));
        }

        // A land field with two land neighbours.
        private bool IsLand(MapField field) => field.Color != FieldColor.River && field.NeighborIds.Count(n => Fields[n].Color != FieldColor.River) >= 2;
    }
}
