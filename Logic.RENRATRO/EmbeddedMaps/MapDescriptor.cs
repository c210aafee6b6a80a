using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.EmbeddedMaps
{
    /// <summary>What a game's map is created from.</summary>
    public class MapDescriptor
    {
        public string Name { get; set; }

        /// <summary>Terrain per cell: Rows[y][x], x = column including river cells.</summary>
        public List<FieldColor[]> Rows { get; set; }

        /// <summary>Starting victory points per faction on this map.</summary>
        public Dictionary<FactionType, int> FactionScores { get; set; }
    }
}
