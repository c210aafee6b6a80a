using System;
using System.Linq;
using garvoVo.Logic.RENRATRO.AI;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using Newtonsoft.Json;
using Xunit;
using G = garvoVo.Logic.RENRATRO.Controller.GameLogicController;
using State = garvoVo.Logic.RENRATRO.AI.RENRATROAlphaAI.GameState;

namespace Tests.Logic
{
    /// <summary>The search AI: its choice where one option clearly scores more, and its playouts' moves against the logic.</summary>
    public class AITests : LogicTest
    {
        private readonly RENRATROAlphaAI ai = new RENRATROAlphaAI(7);
        private RENRATROAlphaAIMessageManager aimm;

        public AITests() : base(2, n => true)
        {
        }

        /// <summary>A new Map1 game, set up by the first accepted option of each decision, to round 1's first turn.</summary>
        private void Start()
        {
            game = New("Map1", 2, seed: 3);
            aimm = new RENRATROAlphaAIMessageManager(game);
            new G().StartGame(game, aimm);
            while (game.GamePhase != GamePhases.PlayGame)
            {
                Assert.Contains(ai.Options(game, aimm.Asked), o => aimm.Apply(o));
            }
        }

        [Fact]
        public void DeclinesPowerThatCostsMoreVpThanItCanBringInTheLastRound()
        {
            Start();
            game.RoundIndex = 5;
            int builder = Array.IndexOf(ids, game.CurrentPlayer), leecher = 1 - builder;
            int dwelling = P(builder).OwnedFields[0];
            int[] beside = Fields[dwelling].NeighborIds.Where(id => Fields[id].Owner == Guid.Empty && Fields[id].Color <= FieldColor.Desert).Take(2).ToArray();
            Put(leecher, beside[0], BuildingType.Castle);
            Put(leecher, beside[1], BuildingType.Temple);
            (P(leecher).ManualPower, Res(leecher)[(int)RessourceType.ManaBlack], Res(builder)[(int)RessourceType.Coin]) = (true, 5, 20);
            G.RequestUpgradeBuilding(game, ids[builder], BuildingType.TradeHouse, aimm);
            G.RequestCompleteChooseInteger(game, dwelling, ids[builder], aimm);
            Assert.Equal((State.Optional, ids[leecher]), (aimm.Asked.State, aimm.Asked.PlayerId));

            RENRATROAlphaAI.Option choice = ai.Decide(game, aimm.Asked, 300);
            Assert.Equal((RENRATROAlphaAI.Kind.Boolean, 0), (choice.Kind, choice.A));
        }

        [Fact]
        public void SendingAPriestPaidWithPowerIsAnOption()
        {
            Start();
            int seat = Array.IndexOf(ids, game.CurrentPlayer);
            (Res(seat)[(int)RessourceType.Priest], Res(seat)[(int)RessourceType.ManaRed]) = (0, 5);
            Assert.Contains(ai.Options(game, aimm.Asked), o => o.Kind == RENRATROAlphaAI.Kind.PlacePriest && aimm.Apply(o));
        }

        [Fact]
        public void APlayoutMakesOnlyMovesTheLogicAccepts()
        {
            Start();
            var random = new Random(1);
            while (!aimm.Finished)
            {
                var options = ai.Options(game, aimm.Asked).OrderBy(o => random.Next()).ToList();
                bool moved = false;
                foreach (RENRATROAlphaAI.Option option in options.TakeWhile(o => !moved))
                {
                    string before = JsonConvert.SerializeObject(game);
                    moved = aimm.Apply(option);
                    Assert.Equal(moved, before != JsonConvert.SerializeObject(game));
                }
                Assert.True(moved, "a dead end at " + aimm.Asked?.State);
            }
        }
    }
}
