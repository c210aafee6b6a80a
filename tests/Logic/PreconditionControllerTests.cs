using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;
using Xunit;

namespace Tests.Logic
{
    using Player = garvoVo.Logic.RENRATRO.Model.Player;

    public class PreconditionControllerTests
    {
        [Theory]
        [InlineData(4, true, -2)]
        [InlineData(6, false, 0)]
        public void ShortCoinsArePaidFromBowlThree(int coins, bool affordable, int coinChange)
        {
            Game game = MapControllerTests.NewGame(FactionType.Witches, FieldColor.Forest);
            Player p = game.Players[game.CurrentPlayer];
            p.Ressources[(int)RessourceType.Coin] = 2;
            p.Ressources[(int)RessourceType.ManaRed] = 3;
            var action = new RENRATROActionBase();
            action.PaymentDict[RessourceType.Coin] = coins;
            Assert.Equal(affordable, PreconditionController.CheckAllPreconditions(action, game, p));
            Assert.Equal(coinChange, game.RoundDescription.AdditionalActionCostAsArray[(int)RessourceType.Coin]);
            Assert.Equal(-coinChange, game.RoundDescription.AdditionalActionCostAsArray[(int)RessourceType.ManaRed]);
        }
    }
}
