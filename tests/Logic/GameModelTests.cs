using System;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;
using garvoVo.Logic.RENRATRO.Model.Rounds;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Logic
{
    public class GameModelTests
    {
        private static readonly Guid Id = Guid.NewGuid();

        private static Game NewGame()
        {
            var game = new Game { Map = new RENRATROMap() };
            game.Players[Id] = new();
            game.Players[Id].Ressources[(int)RessourceType.Coin] = 15;
            game.Map.FieldsAsList.Add(new MapField());
            game.PowerActions.Add(new EarnRessourceAction());
            game.PowerActions[0].PaymentDict[RessourceType.ManaRed] = 3;
            game.RoundScrolls.Add(new RoundScroll());
            return game;
        }

        [Fact]
        public void CopyIsIndependent()
        {
            var game = NewGame();
            var copy = new Game(game);
            copy.Players[Id].Ressources[0] = 3;
            copy.Map.FieldsAsList[0].Owner = Id;
            copy.PowerActions[0].PaymentDict[RessourceType.ManaRed] = 9;
            copy.RoundScrolls[0].CurrentOwner = Id;
            Assert.Equal(15, game.Players[Id].Ressources[0]);
            Assert.Equal(Guid.Empty, game.Map.FieldsAsList[0].Owner);
            Assert.Equal(3, game.PowerActions[0].PaymentDict[RessourceType.ManaRed]);
            Assert.Equal(Guid.Empty, game.RoundScrolls[0].CurrentOwner);
            Assert.True(copy.Copy && !copy.PowerActions[0].SameData(game.PowerActions[0]));
        }

        [Fact]
        public void JsonRoundTrip()
        {
            var auto = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            var game = JsonConvert.DeserializeObject<Game>(JsonConvert.SerializeObject(NewGame(), auto), auto);
            Assert.IsType<EarnRessourceAction>(game.PowerActions[0]);
            Assert.Equal(15, game.Players[Id].Ressources[0]);
        }
    }
}
