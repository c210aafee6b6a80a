using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Map;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Logic
{
    public class MapTests
    {
        private static MapDescriptor Read(string name) => MapReader.ReadMap(typeof(MapReader).Assembly,
            JsonConvert.DeserializeObject<Dictionary<FactionType, int>>, name);

        [Theory]
        [InlineData("Map1")]
        [InlineData("LoonLakes")]
        [InlineData("FireIce1")]
        [InlineData("FireIce2")]
        public void MapsHaveTheBaseShape(string name)
        {
            RENRATROMap map = MapBuilder.Build(Read(name));
            Assert.Equal(113, map.FieldsAsList.Count);
            Assert.Equal(36, map.FieldsAsList.Count(f => f.Color == FieldColor.River));
            Assert.Equal(77, map.FieldsAsList.Count(f => f.Color != FieldColor.River));
            Assert.All(map.FieldsAsList, f => Assert.Equal(map.FieldsAsList.IndexOf(f), f.Id));
            Assert.All(map.FieldsAsList, f => Assert.All(f.BridgesIds, b => Assert.Contains(f.Id, map.FieldsAsList[b].BridgesIds)));
            if (name == "Map1")
            {
                Assert.Equal(FieldColor.Fields, map.FieldsAsList[0].Color);
                Assert.Equal(FieldColor.Desert, map.FieldsAsList[13].Color);
                Assert.Equal(0, map.FieldsAsList[13].XCoordinate);
                Assert.Equal(1, map.FieldsAsList[13].YCoordinate);
                Assert.Equal(new[] { 1, 13 }, map.FieldsAsList[0].NeighborIds);
                Assert.Equal(new[] { 14, 0, 1, 25, 26 }, map.FieldsAsList[13].NeighborIds);
                // No two adjacent land hexes share a terrain on the base map.
                Assert.DoesNotContain(map.FieldsAsList, f => f.Color != FieldColor.River
                    && f.NeighborIds.Any(n => map.FieldsAsList[n].Color == f.Color));
                var copy = new RENRATROMap(map);
                copy.FieldsAsList[0].Owner = Guid.NewGuid();
                Assert.Equal(Guid.Empty, map.FieldsAsList[0].Owner);
            }
        }

        [Fact]
        public void UnknownMapIsRefused()
        {
            var e = Assert.Throws<ArgumentException>(() => Read("Atlantis"));
            Assert.Contains("Atlantis", e.Message);
        }

        [Fact]
        public void FactionScoresAreRead()
        {
            Dictionary<FactionType, int> scores = Read("Map1").FactionScores;
            Assert.Equal(20, scores.Count);
            Assert.Equal(15, scores[FactionType.Darklings]);
            Assert.Equal(33, scores[FactionType.Fakirs]);
        }
    }
}
