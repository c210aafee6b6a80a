using System.Linq;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Controller.FactionCreators;
using garvoVo.Logic.RENRATRO.Model;
using Xunit;
using B = garvoVo.Logic.RENRATRO.Model.BuildingType;
using C = garvoVo.Logic.RENRATRO.Model.Map.FieldColor;
using F = garvoVo.Logic.RENRATRO.Model.FactionType;
using G = garvoVo.Logic.RENRATRO.Controller.GameLogicController;
using R = garvoVo.Logic.RENRATRO.Model.RessourceType;

namespace Tests.Logic
{
    /// <summary>Rule faults found when whole local games were played through the start program.</summary>
    public class LocalGameTests : LogicTest
    {
        public LocalGameTests() : base(2, "ChooseTerraformField", "ChooseTerraformColor", "Teleport", "Optional", "ActionEnded", "PlayerTurn")
        {
        }

        // The faction against the Nomads on Map1 in round 1, seat 0 to act with 9 W and 20 C.
        private void Start(F faction)
        {
            game = New("Map1", 2);
            FactionCreator.Create(P(0), faction, true);
            FactionCreator.Create(P(1), F.Nomads, true);
            (game.GamePhase, game.RoundIndex, game.RoundBonuses[0], game.CurrentPlayer, Res(0)[(int)R.Worker], Res(0)[(int)R.Coin]) = (GamePhases.PlayGame, 0, 2, ids[0], 9, 20);
        }

        // A person's terraform screen sends the colour right after the field out of plain reach: the hex reached takes it.
        [Fact]
        public void TheColourSentWithATunnelFieldIsNotAskedAgain()
        {
            Start(F.Dwarves);
            // 11/6 and 10/8, both Mountains, two steps apart.
            Put(0, 73, B.House);
            Do("ChooseTerraformField0", () => G.RequestTerraform(game, ids[0], mm));
            Do("Teleport0", () => G.RequestCompleteChooseInteger(game, 97, ids[0], mm));
            Do("Teleport0", () => G.RequestCompleteChooseColor(game, C.Mountain, ids[0], mm));
            Do("ActionEnded0", () => G.RequestCompleteChooseInteger(game, 97, ids[0], mm));
            Assert.Equal((ids[0], 1), (Fields[97].Owner, Calls.Count(c => c.Name == "Teleport")));
        }

        [Fact]
        public void NoSecondStrongholdIsOffered()
        {
            Start(F.Witches);
            Put(0, 31, B.TradeHouse);
            Assert.True(PreconditionController.CheckAllPreconditions(P(0).BuildCastleAction, game, P(0)));
            Put(0, 2, B.Castle);
            Assert.False(PreconditionController.CheckAllPreconditions(P(0).BuildCastleAction, game, P(0)));
        }

        [Fact]
        public void ExchangeZeroBurnsPower()
        {
            Start(F.Witches);
            Do("PlayerTurn0", () => G.RequestExchangeAction(game, ids[0], 0, mm));
            Assert.Equal(new[] { 5, 5, 1 }, new[] { R.ManaBlack, R.ManaBlue, R.ManaRed }.Select(r => Res(0)[(int)r]));
        }
    }
}
