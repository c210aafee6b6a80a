using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Map;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Map;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Logic
{
    using Player = garvoVo.Logic.RENRATRO.Model.Player;

    public class MapControllerTests
    {
        internal static Game NewGame(FactionType faction, FieldColor home)
        {
            var p = new Player { Id = Guid.NewGuid(), Faction = faction, Homefield = home };
            var game = new Game { CurrentPlayer = p.Id, GamePhase = GamePhases.PlayGame };
            game.Map = MapBuilder.Build(MapReader.ReadMap(typeof(MapReader).Assembly, JsonConvert.DeserializeObject<Dictionary<FactionType, int>>, "Map1"));
            game.Players[p.Id] = p;
            return game;
        }

        private static void Build(Game game, int id, Guid owner, BuildingType building)
        {
            game.Map.FieldsAsList[id].Owner = owner;
            game.Map.FieldsAsList[id].Building = building;
        }

        [Theory]
        [InlineData(FieldColor.Desert, FieldColor.Fields, FactionType.Witches, FieldColor.Forest, 1)]
        [InlineData(FieldColor.Forest, FieldColor.Fields, FactionType.Witches, FieldColor.Forest, 3)]
        [InlineData(FieldColor.Lake, FieldColor.Fields, FactionType.Darklings, FieldColor.Swamp, 2)]
        [InlineData(FieldColor.Wasteland, FieldColor.Lake, FactionType.Giants, FieldColor.Wasteland, 2)]
        public void TerraformStepsFollowTheWheel(FieldColor to, FieldColor from, FactionType faction, FieldColor home, int steps)
        {
            Assert.Equal(steps, MapController.GetTerraformSteps(to, from, NewGame(faction, home)));
        }

        [Theory]
        [InlineData(FactionType.Witches, 0, false)]
        [InlineData(FactionType.Witches, 1, true)]
        [InlineData(FactionType.Dwarves, 0, false)]
        public void ReachAcrossOneRiverNeedsShipping(FactionType faction, int boat, bool reached)
        {
            Game game = NewGame(faction, FieldColor.Mountain);
            Player p = game.Players[game.CurrentPlayer];
            MapField a = game.Map.FieldsAsList.First(f => f.BridgesIds.Count > 0);
            int across = a.BridgesIds[0];
            Build(game, a.Id, p.Id, BuildingType.House);
            p.CurrentBoat = boat;
            MapController.SetOpenFieldsInRange(game, p, false);
            Assert.Contains(a.NeighborIds.First(id => game.Map.FieldsAsList[id].Color != FieldColor.River), p.OpenFieldsInRange);
            Assert.Equal(reached, p.OpenFieldsInRange.Contains(across));
            // Dwarves tunnel 2 steps instead.
            Assert.Equal(faction == FactionType.Dwarves, p.FieldsInTeleportRange.Contains(across));
            a.Locked[across] = false;
            MapController.SetOpenFieldsInRange(game, p, false);
            Assert.Contains(across, p.OpenFieldsInRange);
        }

        [Fact]
        public void LeechIsAdjacentPowerCappedByBowls()
        {
            Game game = NewGame(FactionType.Witches, FieldColor.Forest);
            var other = new Player { Id = Guid.NewGuid() };
            Build(game, 0, game.CurrentPlayer, BuildingType.House);
            Build(game, 1, other.Id, BuildingType.House);
            Build(game, 13, other.Id, BuildingType.Castle);
            Assert.Equal(2, MapController.GetForeignNeighbors(game, 0, true).Count);
            other.Ressources[(int)RessourceType.ManaBlack] = 1;
            other.Ressources[(int)RessourceType.ManaBlue] = 1;
            Assert.Equal(3, MapController.GetGetManaGainNew(game.Map, 0, other, false));
            other.Ressources[(int)RessourceType.ManaBlack] = 5;
            Assert.Equal(4, MapController.GetGetManaGainNew(game.Map, 0, other, false));
        }
    }
}
